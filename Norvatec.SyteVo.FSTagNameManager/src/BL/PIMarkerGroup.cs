using System;
using System.Text;
using SolsaTra.V1.PI;
using ModuleType = SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Misc;
using Norvatec.SyteVo.Misc.Utils.Misc;

namespace Norvatec.SyteVo.FSTagNameManager.BL
{
    /// <summary>
    /// Determines the CPU <see cref="IProcessImageGroup"/> that is used to edit and access tag names
    /// </summary>
    internal sealed class PIMarkerGroup
    {
        #region private fields
        private IProcessImageGroup _normalCpuGroup;
        private IProcessImageGroup _cpuMarkerGroup;
        private IProcessImageGroup _logicResultsGroup;
        #endregion

        public PIMarkerGroup()
        {
        }

        /// <summary>
        /// All three groups are cleared first, so a process image with no CPU groups leaves PIGroup
        /// null rather than keeping stale results.
        /// </summary>
        public void Update(IProcessImage pi)
        {
            _normalCpuGroup = null;
            _cpuMarkerGroup = null;
            _logicResultsGroup = null;

            foreach (IProcessImageGroup piGroup in pi.Groups)
            {
                // we expect to have only one NormalCPU-Group
                if(_normalCpuGroup == null && IsNormalCpuGroup(piGroup))
                    _normalCpuGroup = piGroup;
                // we expect to have only one CPU-Group
                if (_cpuMarkerGroup == null && IsCpuMarker(piGroup))
                    _cpuMarkerGroup = piGroup;
                // we expect to have only one LogicResults-Group
                if (_logicResultsGroup == null && IsLogicResult(piGroup))
                    _logicResultsGroup = piGroup;
            }
        }

        /// <summary>
        /// A CPU group counts as "normal" only if it holds neither CPU marker bytes nor logic
        /// result bytes. This keeps the three categories disjoint.
        /// </summary>
        private static bool IsNormalCpuGroup(IProcessImageGroup piGroup)
        {
            return
                piGroup.Container.Type.Classification == ModuleType.ModuleClassification.Head
                && !IsCpuMarker(piGroup)
                && !IsLogicResult(piGroup);
        }

        /// <summary>
        /// True when a CPU group contains at least one CpuMarker byte.
        /// </summary>
        public static bool IsCpuMarker(IProcessImageGroup piGroup)
        {
            return
                piGroup.Container.Type.Classification == ModuleType.ModuleClassification.Head
                && Iterator.First<IProcessImageByte>(piGroup.GetBytes(SourceType.CpuMarker)) != null;
        }

        /// <summary>
        /// True when a CPU group contains at least one LogicResults byte.
        /// </summary>
        public static bool IsLogicResult(IProcessImageGroup piGroup)
        {
            return
                piGroup.Container.Type.Classification == ModuleType.ModuleClassification.Head
                && Iterator.First<IProcessImageByte>(piGroup.GetBytes(SourceType.LogicIntermediateOutputs)) != null;
        }

        /// <summary>
        /// Returns the PI group that we must use to edit and access Tag Names... if it exists
        /// </summary>
        public IProcessImageGroup PIGroup
        {
            get
            {
                // Priority is normal CPU group first, then logic results, then CPU marker. It is
                // null only when none was found.
                return _normalCpuGroup ?? _logicResultsGroup ?? _cpuMarkerGroup;
            }
        }

        public override string ToString()
        {
            if (PIGroup == null)
                return "<no group>";
            return PIGroup.Title;
        }
    }
}
