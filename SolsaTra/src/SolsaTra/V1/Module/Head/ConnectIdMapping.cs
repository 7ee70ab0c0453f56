using System;
using System.Collections.Generic;

namespace SolsaTra.V1.Module.Head
{
    /// <summary>
    /// Provides information about a mapping from the original
    /// connect id to the new connect id.
    /// </summary>
    public struct ConnectIdMapping : IEquatable<ConnectIdMapping>
    {
        /// <summary>
        /// Immutable value type, so copies in a list cannot be changed in place.
        /// </summary>
        private readonly int _newConnectId;
        private readonly int _originalConnectId;

        /// <summary>
        /// Gets the new connect id.
        /// </summary>
        public int NewConnectId
        {
            get { return _newConnectId; }
        }

        /// <summary>
        /// Gets the original connect id.
        /// </summary>
        public int OriginalConnectId
        {
            get { return _originalConnectId; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectIdMapping"/> struct.
        /// </summary>
        /// <param name="originalConnectId">The original connect id.</param>
        /// <param name="newConnectId">The new connect id.</param>
        public ConnectIdMapping(int originalConnectId, int newConnectId)
        {
            _originalConnectId = originalConnectId;
            _newConnectId = newConnectId;
        }

        public override string ToString()
        {
            return String.Format("{0} => {1}", OriginalConnectId, NewConnectId);
        }

        #region IEquatable<ConnectIdMapping> Members

        /// <summary>
        /// Both ids must match; a mapping is never equal to its reverse.
        /// </summary>
        public bool Equals(ConnectIdMapping other)
        {
            return other._newConnectId == _newConnectId && other._originalConnectId == _originalConnectId;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            // The exact type check also rejects a boxed value of any other struct.
            if (obj.GetType() != typeof(ConnectIdMapping)) return false;
            return Equals((ConnectIdMapping)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int x = _newConnectId;
                // The multiply and XOR order keeps (1 => 2) and (2 => 1) apart. For example, new
                // id 2 and original id 1 give 2*397 ^ 1 = 795.
                return (x.GetHashCode() * 397) ^ _originalConnectId.GetHashCode();
            }
        }

        public static bool operator ==(ConnectIdMapping left, ConnectIdMapping right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ConnectIdMapping left, ConnectIdMapping right)
        {
            return !left.Equals(right);
        }

        #endregion
    }

    /// <summary>
    /// Represents a collection of ConnectIdMapping structures.
    /// </summary>
    public sealed class ConnectIdMappingCollection : List<ConnectIdMapping>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectIdMappingCollection"/> class.
        /// </summary>
        public ConnectIdMappingCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectIdMappingCollection"/> class.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public ConnectIdMappingCollection(IEnumerable<ConnectIdMapping> collection)
        {
            // A null source gives an empty collection instead of the ArgumentNullException that
            // List's own constructor would throw.
            if (collection != null)
            {
                AddRange(collection);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectIdMappingCollection"/> class.
        /// </summary>
        /// <param name="capacity">The capacity.</param>
        public ConnectIdMappingCollection(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// Adds a new ConnectIdMapping to the collection.
        /// </summary>
        /// <param name="originalConnectId">The original connect id.</param>
        /// <param name="newConnectId">The new connect id.</param>
        public void Add(int originalConnectId, int newConnectId)
        {
            Add(new ConnectIdMapping(originalConnectId, newConnectId));
        }

        /// <summary>
        /// Linear search returning the first mapping for the original id. Duplicate originals are
        /// allowed, and later ones are ignored. defaultValue is returned when there is no match.
        /// </summary>
        public int GetNewConnectId(int originalConnectId, int defaultValue)
        {
            foreach (ConnectIdMapping mapping in this)
            {
                if (mapping.OriginalConnectId == originalConnectId)
                {
                    return mapping.NewConnectId;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Reverse lookup with the same rules: the first hit wins and defaultValue is returned when
        /// there is no match.
        /// </summary>
        public int GetOriginalConnectId(int newConnectId, int defaultValue)
        {
            foreach (ConnectIdMapping mapping in this)
            {
                if (mapping.NewConnectId == newConnectId)
                {
                    return mapping.OriginalConnectId;
                }
            }
            return defaultValue;
        }
    }
}
