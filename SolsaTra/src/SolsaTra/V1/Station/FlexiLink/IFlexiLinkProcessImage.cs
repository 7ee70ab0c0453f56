using System;
using System.Collections.Generic;
using SolsaTra.V1.PI;

namespace SolsaTra.V1.Station.FlexiLink
{
    /// <summary>
    /// Interface addressing a group in the FlexiLink process image area.
    /// The implementing class can make all bits of data process images 
    /// available for editing.
    /// </summary>
    public interface IFlexiLinkProcessImage
    {
        /// <summary>
        /// Letter of this FlexiLink process image group.
        /// </summary>
        FlexiLinkLetter Letter { get; }

        /// <summary>
        /// Collection of all bits the FlexiLink process image provides
        /// </summary>
        IList<Bit> Bits { get; }

        /// <summary>
        /// Returns if the station is available and members of this process
        /// image contain valid data.
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Tag name of the module that owns this process image.
        /// </summary>
        string ModuleTagName { get; }

        /// <summary>
        /// Returns the bits used in the given mode.
        /// </summary>
        IList<Bit> GetBits(FlexiLinkMode mode);

        string GetBitTagName(Bit bit);

        bool GetBitState(Bit bit);

        /// <summary>
        /// False if the bit is not usable in the current setup.
        /// </summary>
        bool GetBitEnabled(Bit bit);

        /// <summary>
        /// Byte tag names are keyed by byte offset, bit tag names by Bit.
        /// </summary>
        string GetByteTagName(int byteOffset);
        void SetBitTagName(Bit bit, string tagName);
        void SetByteTagName(int byteOffset, string tagName);
        /// <summary>
        /// Sets several bit states in one call.
        /// </summary>
        void SetBitStates(IDictionary<Bit, bool> bitStates);

        /// <summary>
        /// Raised when bits or tag names change.
        /// </summary>
        event EventHandler<FlexiLinkPIChangedEventArgs> Changed;
    }
}
