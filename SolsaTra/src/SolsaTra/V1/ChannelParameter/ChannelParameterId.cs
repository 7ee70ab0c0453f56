/*
 * Numeric identifiers for channel parameters, used for example as dictionary keys in
 * IChannelParamContainer.Parameters.
 */
using SolsaTra.V1.Obfuscation;

namespace SolsaTra.V1.ChannelParameter
{
    [DontObfuscate(Reason = "Must not be obfuscated because we need to debug the channel parameters sometimes which would be much harder.")]
    public enum ChannelParameterId
    {
        #region Parameters that should be shipped with SyteVo

        Mode = 0, // Must be 0 as we use this also to check IsUsed.
        /// <summary>
        /// Values 1 to 12 are consecutive, and each setting appears as a numbered 1 and 2 pair.
        /// </summary>
        OnOffDelay1 = 1,
        OnOffDelay2 = 2,
        OffOnDelay1 = 3,
        OffOnDelay2 = 4,
        DiscrepancyTime = 5,
        Testable1 = 6,
        Testable2 = 7,
        TestGapTime1 = 8,
        TestGapTime2 = 9,
        SwitchableTestOutput = 10,
        TestPeriod1 = 11,
        TestPeriod2 = 12,

        #endregion
    }
}
