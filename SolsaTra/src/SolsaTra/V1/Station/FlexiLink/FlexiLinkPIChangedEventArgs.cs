using System;
using System.Collections.Generic;
using SolsaTra.V1.PI;

namespace SolsaTra.V1.Station.FlexiLink
{
    /// <summary>
    /// Describes PI changes driven by a station component.
    /// </summary>
    /// <seealso cref="IStationFlexiLink" />
    /// <remarks>
    /// <para>
    /// These event arguments are used when a station FlexiLink component
    /// handles one of the PI events:
    /// <see cref="IStationFlexiLink.BitPIOutChanged"/>, 
    /// <see cref="IStationFlexiLink.BytePIOutChanged"/>,
    /// <see cref="IStationFlexiLink.NotifyMixedPIOutChanged"/>. 
    /// </para>
    /// <para>
    /// The change descriptor contains two pieces of information:
    /// </para>
    /// <list type="definition">
    /// <item>
    /// <term> Collection of changed bits.</term>
    /// <description>
    /// If bits have been modified per call to the aforementioned events, a collection of 
    /// changed bits can be retrieved from this class via the property <see cref="ChangedBits"/>.
    /// </description>
    /// </item>
    /// <item>
    /// <term> Collection of changed bytes.</term>
    /// <description>
    /// If bits have been modified per call to the aforementioned events, a collection of 
    /// changed bytes that are effected by one or more changed bit(s) can be retrieved 
    /// from this class via the property <see cref="ChangedBytes"/>.
    /// </description>
    /// </item>
    /// </list>
    /// <para>
    /// A change to a bit might or might not 
    /// cause the containing byte to change. Therfore it is important to note that 
    /// the collection of changed bytes might not contain all the bytes that 
    /// contain the changed bits from the <see cref="ChangedBits"/> collection. 
    /// The specific effects depend on the specific implementation of the 
    /// interface <see cref="IStationFlexiLink"/>.
    /// </para>
    /// </remarks>
    public class FlexiLinkPIChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both lists are created here and never replaced, so they are never null; a complete reset
        /// leaves them empty.
        /// </summary>
        private readonly List<Bit> _changedBits = new List<Bit>();
        private readonly List<int> _changedBytes = new List<int>();
        /// <summary>
        /// Set only by the factory methods; no member changes it afterwards.
        /// </summary>
        private bool _isCompleteReset = false;

        /// <summary>
        /// Private so that instances come only from ForCompleteReset or ForBitsAndBytes.
        /// </summary>
        private FlexiLinkPIChangedEventArgs()
        {
        }

        /// <summary>
        /// Generate a new instance of a <see cref="FlexiLinkPIChangedEventArgs" /> class describing a complete reset.
        /// </summary>
        /// <returns>A new <see cref="FlexiLinkPIChangedEventArgs"/> instance.</returns>
        public static FlexiLinkPIChangedEventArgs ForCompleteReset()
        {
            // The lists stay empty for a reset; IsAnyBitChanged and IsAnyByteChanged still report
            // true through IsCompleteReset.
            return new FlexiLinkPIChangedEventArgs
            {
                _isCompleteReset = true
            };
        }

        /// <summary>
        /// Generate a new instance of a <see cref="FlexiLinkPIChangedEventArgs" /> class.
        /// </summary>
        /// <param name="changedBits">Collection with changed bits.</param>
        /// <param name="changedBytes">Collection with changed bytes.</param>
        /// <returns>A new <see cref="FlexiLinkPIChangedEventArgs"/> instance.</returns>
        public static FlexiLinkPIChangedEventArgs ForBitsAndBytes(IEnumerable<Bit> changedBits, IEnumerable<int> changedBytes)
        {
            FlexiLinkPIChangedEventArgs result = new FlexiLinkPIChangedEventArgs();
            // Copies both sequences into the lists; a null argument makes AddRange throw
            // ArgumentNullException, and duplicates are kept.
            result._changedBits.AddRange(changedBits);
            result._changedBytes.AddRange(changedBytes);
            // Already the default; stated so that a bits-and-bytes event is never taken for a
            // reset.
            result._isCompleteReset = false;
            return result;
        }

        /// <summary>
        /// Gets a collection of bits that were changed by a call to
        /// one of ths methods in 
        /// <see cref="IStationFlexiLink" />.
        /// </summary>
        /// <value> List of bits. </value>
        public IEnumerable<Bit> ChangedBits
        {
            // Hands out the internal list itself, typed as IEnumerable, not a copy.
            get { return _changedBits; }
        }

        /// <summary>
        /// Gets a collection of bytes that were changed by a call to
        /// one of ths methods in 
        /// <see cref="IStationFlexiLink" />.
        /// </summary>
        /// <value> List of bytes. </value>
        public IEnumerable<int> ChangedBytes
        {
            get { return _changedBytes; }
        }

        /// <summary>
        /// Gets a value indicating whether one or more of the listed <see cref="Bit"/>s have changed.
        /// </summary>
        /// <returns>
        /// <strong>True</strong> if any <see cref="Bit"/> has changed; otherwise <strong>False</strong>.
        /// </returns>
        public bool IsAnyBitChanged
        {
            // A reset counts as a change of every bit even though ChangedBits is empty, so check
            // this instead of enumerating.
            get { return IsCompleteReset || _changedBits.Count > 0; }
        }

        /// <summary>
        /// Gets a value indicating whether one or more of the listed Bytes have changed.
        /// </summary>
        /// <returns>
        /// <strong>True</strong> if any byte has changed; otherwise <strong>False</strong>.
        /// </returns>
        public bool IsAnyByteChanged
        {
            // As above: true on a reset although ChangedBytes is empty.
            get { return IsCompleteReset || _changedBytes.Count > 0; }
        }

        /// <summary>
        /// Gets a value indicating whether the event notified a complete reset of all bits.
        /// This can happen, e.g. when a module is inserted or removed and the behaviour 
        /// of the station component does not allow to determine if and how which bit is changing. 
        /// </summary>
        /// <value>
        /// <strong>True</strong> if is complete reset; otherwise <strong>False</strong>.
        /// </value>
        public bool IsCompleteReset
        {
            get { return _isCompleteReset; }
        }

        /// <summary>
        /// Converts the event argument values into a string.
        /// </summary>
        /// <returns> <see cref="string"/> that represents this instance. </returns>
        public override string ToString()
        {
            // A reset takes precedence in the text; the changed bits and bytes are never listed.
            if (IsCompleteReset)
            {
                return "Complete reset";
            }
            return "Bits and bytes changed";
        }
    }
}
