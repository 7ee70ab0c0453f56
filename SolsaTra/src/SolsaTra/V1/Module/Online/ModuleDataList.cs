/*
 * Keeps an ordered list of IModuleData tagged with a ListType that is fixed at construction. The
 * constructors start the list empty, copy another list together with its tag, or fill it from any
 * sequence under a given tag. RemoveRelays and RemoveUndefinedModuleTypeIds filter the list in
 * place. Compare checks it against another list element by element.
 */
using System;
using System.Collections.Generic;
using SolsaTra.V1.Module.ModuleType;

namespace SolsaTra.V1.Module.Online
{
    public class ModuleDataList : List<IModuleData>
    {
        private readonly ListType _listType;

        public ListType ListType
        {
            get { return _listType; }
        }

        public ModuleDataList(ListType listType)
        {
            _listType = listType;
        }

        /// <summary>
        /// Unlike the sequence constructor, this one rejects a null source, because the tag has to
        /// be read from it.
        /// </summary>
        public ModuleDataList(ModuleDataList other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }
            _listType = other.ListType;
            AddRange(other);
        }

        public ModuleDataList(IEnumerable<IModuleData> collection, ListType listType)
        {
            if (collection != null)
            {
                AddRange(collection);
            }
            _listType = listType;
        }

        public ModuleDataList(int capacity, ListType listType)
            : base(capacity)
        {
            _listType = listType;
        }

        public void RemoveRelays()
        {
            // Walks from the end so that each RemoveAt shifts only entries already visited. With
            // [relay, relay], both entries are removed.
            for (var i = Count - 1; i >= 0; i--)
            {
                if (this[i].Classification == ModuleClassification.Relay)
                {
                    RemoveAt(i);
                }
            }
        }

        public void RemoveUndefinedModuleTypeIds()
        {
            for (var i = Count - 1; i >= 0; i--)
            {
                if (!this[i].IsDefined)
                {
                    RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Order matters and the tags are ignored, so [A, B] and [B, A] differ, while two lists of
        /// different ListType with matching elements are equal. A null other gives false, and the
        /// same instance gives true before comparer is ever called.
        /// </summary>
        public bool Compare(ModuleDataList other, IEqualityComparer<IModuleData> comparer)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (Count != other.Count)
            {
                return false;
            }

            for (var i = 0; i < Count; ++i)
            {
                if (!comparer.Equals(this[i], other[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
