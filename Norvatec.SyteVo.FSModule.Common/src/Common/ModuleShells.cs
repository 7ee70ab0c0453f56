using System.Collections.Generic;
using SolsaTra.V1_4_0.Module.Diagnostics;
using SolsaTra.V1_4_0.Module.Logic;

namespace Norvatec.SyteVo.FSModule.Common.Diagnostics
{
    /// <summary>Reads a module's status bits from the device and tells their states.</summary>
    public interface IStatusBitReader
    {
        /// <summary>Reads the status from the device; false if it did not answer (the last states stay).</summary>
        bool ReadStatusBits();

        /// <summary>The text of each status bit's current state.</summary>
        IEnumerable<string> GetStatusTexts();

        /// <summary>A status bit tells of an error.</summary>
        bool HasErrors { get; }
    }
}

namespace Norvatec.SyteVo.FSModule.Common.Diagnostics.AlarmBitMask
{
    /// <summary>A module without an alarm bit mask: no bit is masked.</summary>
    public class ModuleWithAlarmBitMask : IModuleWithAlarmBitMask
    {
        public bool GetAlarmBitMaskValue(int bitPosition)
        {
            return false;
        }
    }
}

namespace Norvatec.SyteVo.FSModule.Common.Logic
{
    /// <summary>A module that says nothing about the function blocks of the logic.</summary>
    public class FunctionBlockSupportInfo : IFunctionBlockSupportInfo
    {
        public FBSupport IsFBSupported(FBIdentifier fb)
        {
            return FBSupport.Unknown;
        }
    }
}

namespace Norvatec.SyteVo.FSModule.Common.PI.Provider.ModuleStatus
{
    // The module status and summarized status bits come with the diagnostics (a later work item).

    public class ModuleStatusBitProvider
    {
    }

    public class ModuleStatusByteProvider
    {
    }
}

namespace Norvatec.SyteVo.FSModule.Common.PI.Provider.SummarizedStatus
{
    public class SummarizedStatusBitProvider
    {
    }

    public class SummarizedStatusByteProvider
    {
    }
}

namespace Norvatec.SyteVo.FSModule.Gateway.Common.PI.Provider.SummarizedStatus
{
    public class GWSummarizedStatusBitProvider : Norvatec.SyteVo.FSModule.Common.PI.Provider.SummarizedStatus.SummarizedStatusBitProvider
    {
    }
}
