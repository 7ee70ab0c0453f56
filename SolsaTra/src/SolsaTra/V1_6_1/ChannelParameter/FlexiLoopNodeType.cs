/*
 * Enumerates FlexiLoop node kinds: None, safety switches and output devices grouped by pin count,
 * a terminator, a power injector and a diagnose node.
 */
namespace SolsaTra.V1_6_1.ChannelParameter
{
    public enum FlexiLoopNodeType
    {
        None,
        ElectroMechanicalSafetySwitches4Pins,
        ElectroMechanicalSafetySwitches8Pins,
        OutputSignalSwitchingDevice5Pins,
        OutputSignalSwitchingDevice8Pins,
        Terminator,
        PowerInjector,
        Diagnose
    }
}
