/*
 * Builds the gateway's table of status bits. The constructor registers seven bits, each with
 * localized on and off titles and a position read from the register interface's status-bit
 * parameter. Only the connected-module input and output bits get a non-empty index ("I" and "Q"),
 * and only the error-history bit gets the last flag set to true. Every registration reads _ri, so
 * the interface has to be stored before the first one.
 */
using System;
using SolsaTra.V1.Misc;
using Norvatec.SyteVo.FSModule.Gccl.Diagnostics;
using Norvatec.SyteVo.FSModule.Gateway.Common.Diagnostics;
using Norvatec.SyteVo.FSModule.Gateway.Common.RI;
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;
using Norvatec.SyteVo.FSModule.Gccl.Properties;

namespace Norvatec.SyteVo.FSModule.Gccl.Diagnostics
{
    internal sealed class GcclStatusBits : GWStatusBits
    {
        private readonly IGatewayRIRevision1 _ri;

        public GcclStatusBits(IGatewayRIRevision1 ri)
        {
            // Must come first: each AddStatusBit call reads _ri, and it would be null before this
            // assignment.
            _ri = ri;

            AddStatusBit(StatusBitType.StatusModule,
                ResourceHelper.ResourceIds.cl0G485ModuleOperatingStatusOn,
                ResourceHelper.ResourceIds.cl0G485ModuleOperatingStatusOff,
                String.Empty);
            AddStatusBit(StatusBitType.StatusCfgValid,
                ResourceHelper.ResourceIds.cl0G485ModuleCfgValidStatusOn,
                ResourceHelper.ResourceIds.cl0G485ModuleCfgValidStatusOff,
                String.Empty);

            AddStatusBit(StatusBitType.StatusInternalError,
                ResourceHelper.ResourceIds.cl0G485InternalStatusOn,
                ResourceHelper.ResourceIds.cl0G485InternalStatusOff,
                String.Empty);

            AddStatusBit(StatusBitType.StatusExternalError,
                ResourceHelper.ResourceIds.cl0G485ExternalStatusOn,
                ResourceHelper.ResourceIds.cl0G485ExternalStatusOff,
                String.Empty);

            AddStatusBit(StatusBitType.StatusErrorHistoryEntryExists,
                         ResourceHelper.ResourceIds.cl0G485ErrorHistoryEntryExistsStatusOn,
                         ResourceHelper.ResourceIds.cl0G485ErrorHistoryEntryExistsStatusOff,
                         String.Empty);

            // The connected-module input and output bits carry "I" and "Q" as their index; the
            // five bits above pass an empty string.
            AddStatusBit(StatusBitType.ConnectedModuleInputStatus,
                ResourceHelper.ResourceIds.cl0G485ModuleInputStatusOn,
                ResourceHelper.ResourceIds.cl0G485ModuleInputStatusOff,
                "I");
            AddStatusBit(StatusBitType.ConnectedModuleOutputStatus,
                ResourceHelper.ResourceIds.cl0G485ModuleOutputStatusOn,
                ResourceHelper.ResourceIds.cl0G485ModuleOutputStatusOff,
                "Q");
                       
        }

        /// <summary>
        /// Resolves the bit's register position and its localized titles, wraps them in a
        /// GWStatusBit and hands that to the base table under the given type.
        /// </summary>
        private void AddStatusBit(StatusBitType type, string onTitleResourceId, string offTitleResourceId, string gpProIndex)
        {
            IntParamClass statusBitParam = _ri.GetStatusBitParam(type);
            // Flat bit offset, counting 16 bits per word: AddrWord 2 with AddrBit 5 gives 2 * 16 +
            // 5 = 37.
            int statusBitOffset = statusBitParam.AddrWord * 16 + statusBitParam.AddrBit;

            var title = ResourceHelper.GetLocalizable(onTitleResourceId);
            var titleOffState = ResourceHelper.GetLocalizable(offTitleResourceId);

            var sb = new GWStatusBit(statusBitParam, title, titleOffState,
                statusBitOffset, gpProIndex, (type == StatusBitType.StatusErrorHistoryEntryExists));

            base.AddStatusBit(type, sb);
        }

    }
}
