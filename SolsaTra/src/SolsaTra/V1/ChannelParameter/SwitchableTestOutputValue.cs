/*
 * Values of the switchable test output setting; DontCare is 0, the default.
 */
namespace SolsaTra.V1.ChannelParameter
{
    public enum SwitchableTestOutputValue
    {
        DontCare = 0,
        OutputNotTested = 1,
        OutputTested = 2
    }
}
