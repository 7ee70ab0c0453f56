/*
 * Carries a name plus a dictionary of byte arrays keyed by int, and gives the pair value equality.
 * Two instances are equal when their names match and both dictionaries hold the same keys with
 * byte-for-byte equal arrays. The dictionary is created once and handed out through BlockContents
 * for callers to fill, while the name can be replaced.
 */
using System.Collections.Generic;

namespace SolsaTra.PrivateInterfaces.Fdt.Persistence
{
    public sealed class ScanInstanceArgs
    {
        /// <summary>
        /// Readonly fixes only the reference, so callers add and remove entries on this same
        /// dictionary through BlockContents.
        /// </summary>
        private readonly Dictionary<int, byte[]> _blockContents = new Dictionary<int, byte[]>();

        private string _fdtName;

        public string FdtName
        {
            get { return _fdtName; }
            set { _fdtName = value; }
        }

        public IDictionary<int, byte[]> BlockContents
        {
            get { return _blockContents; }
        }

        public bool Equals(ScanInstanceArgs other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return BlockContentsEqual(other._blockContents, _blockContents) && Equals(other._fdtName, _fdtName);
        }

        private static bool BlockContentsEqual(Dictionary<int, byte[]> a, Dictionary<int, byte[]> b)
        {
            // Equal counts, plus every key of a being found in b, mean the key sets match, so one
            // pass over a is enough.
            if (a.Count != b.Count) return false;
            foreach (KeyValuePair<int, byte[]> pair in a)
            {
                byte[] other;
                if (!b.TryGetValue(pair.Key, out other)) return false;
                // The same array, or two nulls, counts as equal; one null against an array does
                // not.
                if (ReferenceEquals(pair.Value, other)) continue;
                if (pair.Value == null || other == null || pair.Value.Length != other.Length) return false;
                for (int i = 0; i < other.Length; i++)
                {
                    if (pair.Value[i] != other[i]) return false;
                }
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof (ScanInstanceArgs)) return false;
            return Equals((ScanInstanceArgs) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the entry count and the name feed the hash, so equal objects hash alike.
                // Adding or removing entries changes the hash.
                return (_blockContents.Count*397) ^ (_fdtName != null ? _fdtName.GetHashCode() : 0);
            }
        }

        public override string ToString()
        {
            return FdtName;
        }
    }
}
