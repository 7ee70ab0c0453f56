/*
 * Models a gateway's status bits and reads them from the device. Subclasses fill GWStatusBits
 * through AddStatusBit. GWStatusBitReader has that collection injected, refreshes its register
 * block from the device, and derives the error state and the status texts from the bits' current
 * values. GatewayModuleLed names the faceplate LEDs that the faceplate drawable maps to LED
 * styles.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSModule.Common.Diagnostics;
using Norvatec.SyteVo.FSModule.Common.RI;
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

        public bool IsOn
        {
            // Any nonzero parameter value counts as set.
            get { return Param.Value != 0; }
        }

        /// <summary>A set bit is good news, except that of the error history.</summary>
        public bool TellsOfError
        {
            // For a normal bit, off gives false == false, so it tells of an error. For the
            // error-history bit, on gives true == true, so it tells of an error. In both cases the
            // opposite state gives false.
            get { return IsOn == IsErrorHistory; }
        }
    }

    /// <summary>The status bits a gateway shows.</summary>
    public class GWStatusBits
    {
        private readonly Dictionary<StatusBitType, GWStatusBit> _bits = new Dictionary<StatusBitType, GWStatusBit>();

        public IEnumerable<GWStatusBit> Bits
        {
            get { return _bits.Values; }
        }

        protected void AddStatusBit(StatusBitType type, GWStatusBit statusBit)
        {
            // Dictionary.Add throws on a duplicate key, so each StatusBitType can hold only one
            // bit.
            _bits.Add(type, statusBit);
        }
    }

    /// <summary>Reads the gateway's status bits: the register block that holds them.</summary>
    public class GWStatusBitReader : IStatusBitReader
    {
        [ServiceDependency]
        public GWStatusBits StatusBits { get; set; }

        public bool HasErrors
        {
            get { return StatusBits.Bits.Any(b => b.TellsOfError); }
        }

        public bool ReadStatusBits()
        {
            // Only the first bit's block is read. Other bits are refreshed by this read only if
            // they live in the same block. Calling this with no bits added makes First() throw.
            BlockClass block = StatusBits.Bits.First().Param.Register.Block;
            // The timeout is computed from the block's byte size. A nonzero result from Read means
            // failure: the current values stay as they were and false is returned.
            if (block.Read(RIHelper.CalculateSBusTimeout(block.ByteSize)) != 0)
            {
                return false;
            }
            // Copies the data just read from the device into the block's current data, which the
            // bits then report.
            block.DeviceToCurrent();
            return true;
        }

        public IEnumerable<string> GetStatusTexts()
        {
            // A bit that is off shows its TitleOffState. Texts come in the order of the
            // dictionary's values, each in its current localization.
            return StatusBits.Bits.Select(b => (b.IsOn ? b.Title : b.TitleOffState).Current);
        }
    }
}
