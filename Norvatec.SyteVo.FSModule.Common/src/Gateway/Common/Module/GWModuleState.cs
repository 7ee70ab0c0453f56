namespace Norvatec.SyteVo.FSModule.Gateway.Common.Module
{
    /// <summary>Whether the gateway is connected (online).</summary>
    public class GWModuleState
    {
        public bool Connected { get; set; }
    }

    /// <summary>Texts of the gateway's device strings (a later work item).</summary>
    public class GWStringManager
    {
    }
}
