namespace Norvatec.SyteVo.Misc.ConfigDialog
{
    /// <summary>Passed to the pages when a configuration dialog saves them.</summary>
    public class SaveConfigurationContext
    {
    }
}
