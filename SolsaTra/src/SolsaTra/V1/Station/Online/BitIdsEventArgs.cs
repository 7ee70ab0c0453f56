using System;
using System.Collections.Generic;
using System.Text;

namespace SolsaTra.V1.Station.Online
{
    /// <summary>
    /// This eventarg class provides information about the changed bitids while the online-monitor runs.
    /// </summary>
    public class BitIdsEventArgs : EventArgs
    {
        /// <summary>
        /// Stored as passed, not copied. Readers see later changes to the source, and a lazy source
        /// is evaluated again on each enumeration.
        /// </summary>
        private readonly IEnumerable<int> _bitIds;

        public BitIdsEventArgs(IEnumerable<int> bitIds)
        {
            _bitIds = bitIds;
        }

        /// <summary>
        /// Gets all bitids that have been changed while the online-monitor runs.
        /// </summary>
        public IEnumerable<int> BitIds
        {
            get { return _bitIds; }
        }

        #region Overrides of Object

        public override string ToString()
        {
            // Joins ids with commas: 3, 7, 12 gives "3,7,12". Throws when the sequence is null.
            StringBuilder stringBuilder = new StringBuilder();

            foreach (int bitId in _bitIds)
            {
                if (stringBuilder.Length > 0)
                    stringBuilder.Append(",");

                stringBuilder.Append(bitId);
            }

            return stringBuilder.ToString();
        }

        #endregion
    }
}
