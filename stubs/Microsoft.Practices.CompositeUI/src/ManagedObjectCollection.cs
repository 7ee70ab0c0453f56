// Stands in for Microsoft's Composite UI Application Block (CAB): a small working replacement with
// only what the tree uses.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// Objects a work item has built and keeps until it is disposed (or they are removed). Those it
    /// created are disposed with it; objects only added are torn down, not disposed.
    /// </summary>
    public class ManagedObjectCollection<TItem>
    {
        private readonly WorkItem _owner;
        private readonly List<KeyValuePair<TItem, bool>> _items = new List<KeyValuePair<TItem, bool>>();

        internal ManagedObjectCollection(WorkItem owner)
        {
            _owner = owner;
        }

        public int Count => _items.Count;

        public TTypeToBuild AddNew<TTypeToBuild>() where TTypeToBuild : TItem => (TTypeToBuild)AddNew(typeof(TTypeToBuild));

        public TItem AddNew(Type typeToBuild) => Keep(_owner.Builder.BuildUp(typeToBuild, null, NewId()), true);

        public TItem Add(TItem item) => Keep(_owner.Builder.BuildUp(item.GetType(), item, NewId()), false);

        public bool Contains(TItem item) => IndexOf(item) >= 0;

        public void Remove(TItem item)
        {
            if (Forget(item))
            {
                _owner.Builder.TearDown(item);
            }
        }

        internal bool Forget(TItem item)
        {
            int i = IndexOf(item);
            if (i >= 0)
            {
                _items.RemoveAt(i);
            }
            return i >= 0;
        }

        internal void TearDownAll()
        {
            KeyValuePair<TItem, bool>[] items = _items.ToArray();
            _items.Clear();
            for (int i = items.Length - 1; i >= 0; i--)
            {
                _owner.Builder.TearDown(items[i].Key);
                if (items[i].Value)
                {
                    (items[i].Key as IDisposable)?.Dispose();
                }
            }
        }

        private TItem Keep(object item, bool created)
        {
            _items.Add(new KeyValuePair<TItem, bool>((TItem)item, created));
            return (TItem)item;
        }

        private int IndexOf(TItem item) => _items.FindIndex(p => ReferenceEquals(p.Key, item));

        private static string NewId() => Guid.NewGuid().ToString();
    }
}
