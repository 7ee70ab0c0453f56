using System.Collections.Generic;
using Norvatec.SyteVo.FSModule.Common.Diagnostics;
using Norvatec.SyteVo.FSModule.Gateway.Common.RI;
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;
using SolsaTra.V1.Misc;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Diagnostics
{
    /// <summary>The LEDs of a gateway's faceplate.</summary>
    public enum GatewayModuleLed
    {
        STATUSMODULE,
        STATUSCAN,
        STATUSPOWER
    }

    /// <summary>A bit of the gateway's status register with its texts.</summary>
    public class GWStatusBit
    {
        public GWStatusBit(IntParamClass param, Localizable<string> title, Localizable<string> titleOffState, int bitOffset, string gpProIndex, bool isErrorHistory)
        {
            Param = param;
            Title = title;
            TitleOffState = titleOffState;
            BitOffset = bitOffset;
            GpProIndex = gpProIndex;
            IsErrorHistory = isErrorHistory;
        }

        public IntParamClass Param { get; }
        public Localizable<string> Title { get; }
        public Localizable<string> TitleOffState { get; }
        public int BitOffset { get; }
        public string GpProIndex { get; }
        public bool IsErrorHistory { get; }
    }

    /// <summary>The status bits a gateway shows.</summary>
    public class GWStatusBits
    {
        private readonly Dictionary<StatusBitType, GWStatusBit> _bits = new Dictionary<StatusBitType, GWStatusBit>();

        protected void AddStatusBit(StatusBitType type, GWStatusBit statusBit)
        {
            _bits.Add(type, statusBit);
        }
    }

    /// <summary>Reads the status bits from the device (a later work item).</summary>
    public class GWStatusBitReader : IStatusBitReader
    {
    }
}
