/*
 * The three FlexiLoop pin kinds: safety, data input and data output.
 */
namespace SolsaTra.V1_6_1.Module.FlexiLoop
{
    public enum FlexiLoopPinType
    {
        SafetyPin,
        DataInputPin,
        DataOutputPin
    }
}
