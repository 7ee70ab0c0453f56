/*
 * Base classes for one process-image area of a gateway. GWPIByteProvider builds one EditablePIByte
 * with 8 PIBits for each field block byte, with every bit unavailable. GWPIBitProvider then walks
 * those bytes, marks bits available where the field block provider shows the byte (subclasses may
 * narrow this), sets default tag names, and sends one change notification. CreateBytes must run
 * before UpdateBitAvailabilities, which reads Bytes.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using SolsaTra.V1.Implementations.PI;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.PI;
using SolsaTra.V1.PI.Changes;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.PI
{
    /// <summary>The bytes of one area of a gateway in the process image: a byte of 8 bits per field block byte.</summary>
    public abstract class GWPIByteProvider
    {
        [ServiceDependency]
        public IProcessImageEvents ProcessImageEvents { get; set; }

        [ServiceDependency]
        public IGatewayModule Gateway { get; set; }

        [ServiceDependency]
        public OffsetProvider OffsetProvider { get; set; }

        /// <summary>
        /// Null until CreateBytes runs, and replaced by a new list on each call.
        /// </summary>
        public IList<EditablePIByte> Bytes { get; private set; }

        public abstract SourceType SourceType { get; }

        public abstract FBProvider FieldBlockProvider { get; }

        protected abstract bool IsInput { get; }

        /// <summary>Makes the bytes anew in the gateway's current area; all bits unavailable.</summary>
        public void CreateBytes()
        {
            // Creates one byte per field block byte, in the provider's order.
            Bytes = FieldBlockProvider.AllFieldBlockBytes.Select(CreateByte).ToList();
        }

        protected abstract string GetFixedName(FBByteLocation fbByte);

        protected abstract string GetFixedName(FBBitLocation fbBit);

        protected abstract string GetDefaultTagName(FBByteLocation fbByte);

        private EditablePIByte CreateByte(FBByteLocation fbByte)
        {
            var location = new ByteLocation(SourceType, fbByte.Offset, IsInput);
            var piByte = new EditablePIByte(ProcessImageEvents, location, GetFixedName(fbByte)) { TagName = GetDefaultTagName(fbByte) };
            for (int i = 0; i < 8; i++)
            {
                // Example: source type value 2, offset 5 and bit 3 give (2<<12)|(5<<3)|3 =
                // 8192+40+3 = 8235. Ids stay distinct across bytes and source types while the
                // offset stays below 512.
                int id = ((int)SourceType << 12) | (fbByte.Offset << 3) | i;
                // The bits stay unavailable until GWPIBitProvider.UpdateBitAvailabilities sets
                // them.
                piByte.Bits.Add(new PIBit(ProcessImageEvents, id, new BitLocation(location, i), GetFixedName(new FBBitLocation(fbByte, i))) { IsAvailable = false });
            }
            return piByte;
        }
    }

    /// <summary>Which bits of a gateway area exist now, and their default names.</summary>
    public abstract class GWPIBitProvider
    {
        [ServiceDependency]
        public WorkItem WI { get; set; }

        [ServiceDependency]
        public IProcessImageEvents ProcessImageEvents { get; set; }

        protected abstract GWPIByteProvider ByteProvider { get; }

        public void UpdateBitAvailabilities()
        {
            GWPIByteProvider byteProvider = ByteProvider;
            foreach (EditablePIByte piByte in byteProvider.Bytes)
            {
                // The byte's offset is turned back into its field block byte by an explicit
                // conversion.
                var fbByte = (FBByteLocation)piByte.Location.Offset;
                // All 8 bits of a byte share the byte's availability.
                bool available = IsAvailable(byteProvider.FieldBlockProvider, fbByte);
                foreach (PIBit bit in piByte.Bits)
                {
                    bit.IsAvailable = available;
                    // The base GetDefaultTagName returns null, so bits get no default name unless
                    // a subclass overrides it.
                    bit.DefaultTagName = GetDefaultTagName(new FBBitLocation(fbByte, bit.Location.OffsetWithinByte));
                }
            }
            // One notification is sent for the whole area, after all bytes are updated.
            ProcessImageEvents.NotifyPIChange(new BitsAddedOrRemoved(byteProvider.SourceType));
        }

        protected virtual bool IsAvailable(FBProvider fieldBlockProvider, FBByteLocation fbByte)
        {
            return fieldBlockProvider.IsVisible(fbByte);
        }

        protected virtual string GetDefaultTagName(FBBitLocation fbBit)
        {
            return null;
        }
    }
}
