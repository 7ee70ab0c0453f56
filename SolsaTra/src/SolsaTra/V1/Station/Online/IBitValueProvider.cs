using System;
using System.Collections.Generic;

namespace SolsaTra.V1.Station.Online
{
    /// <summary>
    /// Collects bit values from logic and diagnosis area and unifies the interface for module instances
    /// </summary>
    public interface IBitValueProvider
    {
        /// <summary>
        /// Get a List with the values of all device Data Ids.
        /// </summary>
        /// <returns>List with available values of the device Ids</returns>
        IList<BitWithValue> GetDeviceBits();

        /// <summary>
        /// This is called just before logic processing.
        /// Therefore all data modules must update their values!
        /// </summary>
        /// <param name="bits">LogicBitData contains all bits that are needed by given client plugin</param>
        /// <remarks>
        /// Within SetLogicBits, pull values from BitDispatcher into it's own state.
        /// This state will be updated to the GUI through ITick during TickUi.
        /// </remarks>
        void SetLogicBits(IEnumerable<BitWithValue> bits);

        /// <summary>
        /// Stores device bits internally.
        /// </summary>
        /// <remarks>
        ///   All clients registered with a combo who contains one of the given source types in its InterestingIds list
        ///    will get this update by SetDeviceBits being called.
        ///    However, the values might not have changed since the last update.
        /// </remarks>
        /// <param name="bits">List with the bit values</param>
        void SetDeviceBits(IEnumerable<BitWithValue> bits);

        /// <summary>
        ///   Retrieve the bits that have changed
        /// </summary>
        /// <returns>
        ///   Collection containing the IDs of the modified bits. Null if something's wrong.
        /// </returns>
        ICollection<int> GetDifferentBits();

        /// <summary>
        /// Raised with the ids of the bits that changed.
        /// </summary>
        event EventHandler<BitIdsEventArgs> BitsChanged;
    }
}
