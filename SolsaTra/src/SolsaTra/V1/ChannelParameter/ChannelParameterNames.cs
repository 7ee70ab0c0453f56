/*
 * String names of the channel parameter kinds; unlike ChannelParameterId, numbered pairs such as
 * OnOffDelay1 and OnOffDelay2 share one name here, OnOffDelay.
 */
namespace SolsaTra.V1.ChannelParameter
{
    public static class ChannelParameterNames
    {
        public const string DiscrepancyTime = "DiscrepancyTime";
        public const string Mode = "Mode";
        public const string OnOffDelay = "OnOffDelay";
        public const string OffOnDelay = "OffOnDelay";
        public const string Testable = "Testable";
        public const string TestGapTime = "TestGapTime";
        public const string SwitchableTestOutput = "SwitchableTestOutput";
        public const string TestPeriod = "TestPeriod";
    }
}
