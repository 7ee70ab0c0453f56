/*
 * Channel operating modes, covering single and dual input variants, output variants and encoder or
 * capture modes; Nothing is 0, so a default-initialized Mode holds it.
 */
namespace SolsaTra.V1.ChannelParameter
{
    public enum Mode
    {
        Nothing = 0,
        InputModeSingleChannelNC = 1,
        InputModeSingleChannelNO = 2,
        InputModeDualChannelEquivChainNC = 3,
        InputModeDualChannelEquivChainNO = 4,
        InputModeDualChannelEquivShortCircuit = 5,
        InputModeDualChannelComplementary = 6,
        OutputModeSingleChannel = 7,
        OutputModeDualChannelEquiv = 8,
        Sdl = 9,
        InputModeDualChannelEquivShortCircuitMulti = 10,
        OutputModeBipolar = 11,
        BEEncoder = 12,
        SsiEncoder = 13,
        TimeCaptureMode = 14,
    }
}
