using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

namespace lib.WpfExtensions.Core.Tools
{
    /// <summary>
    /// Deals with collection update issues caused by the PropertyChanged event handler potentially calling
    /// a CollectionChanged event do-not-reenter. This thing basically combines the collection changed calls into a single
    /// Reset call, which can be dealt with in any binding.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class TransactionalObservableCollection<T> : ObservableCollection<T>
    {
        private readonly HashSet<string> _changedPropertyList = new HashSet<string>();
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Nesting depth of open transactions. Notifications resume only when it falls back to
        /// zero.
        /// </summary>
        private int _transactionCounter;

        /// <summary>
        /// Starts a transaction during which no notifications to observers (or events raised through 
        /// the INotifyPropertyChanged or INotifyCollectionChanged interfaces are raised.
        /// </summary>
        /// <returns>Returns a disposable object. When disposed, notifications are re-enabled.</returns>
        public IDisposable BeginChangeTransaction()
        {
            return new ChangeTransaction(this);
        }

        /// <summary>
        /// Returns whether change notifications are delayed or not.
        /// </summary>
        private bool DelayNotification
        {
            get { return _transactionCounter > 0; }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        protected override event PropertyChangedEventHandler PropertyChanged
        {
            // Subscribers are kept in _propertyChanged, which RaisePropertyChangedEvents invokes
            // directly.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raises the INotifyCollectionChanged.CollectionChanged event.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Individual add, insert and remove events are dropped, not queued. Observers get one
            // Reset when the outermost transaction ends.
            if (DelayNotification)
                return;
            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Raises the INotifyPropertyChanged.PropertyChanged event.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The set removes duplicate names, so a property changed several times in a batch is
            // raised once afterwards.
            if (DelayNotification)
                _changedPropertyList.Add(e.PropertyName);
            else if (_propertyChanged != null)
                _propertyChanged(this, e);
        }

        /// <summary>
        /// Raises the property changed events for which events occurred while notifications were disabled.
        /// </summary>
        private void RaisePropertyChangedEvents()
        {
            // Names are replayed in HashSet enumeration order, not in the order the changes
            // happened.
            foreach (var propertyName in _changedPropertyList)
            {
                var handler = _propertyChanged;
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs(propertyName));
            }

            _changedPropertyList.Clear();
        }

        /// <summary>
        /// Adds the elements of the specified collection to the end of the ObservableCollection(Of T), at once.
        /// </summary>
        /// <param name="collection">The collection whose elements should be added to the end of the ObservableCollection(Of T).</param>
        public void AddRange(IEnumerable<T> collection)
        {
            // Appending is an insert at Count.
            InsertRange(Count, collection);
        }

        /// <summary>
        /// Inserts the elements of a collection into the ObservableCollection(Of T) at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the new elements should be inserted.</param>
        /// <param name="collection">The collection whose elements should be inserted into the ObservableCollection(Of T).</param>
        public void InsertRange(int index, IEnumerable<T> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");
            // An index equal to Count is allowed and appends.
            if (index > Count)
                throw new ArgumentOutOfRangeException("index");

            // Even an empty collection opens and closes a transaction, which raises a Reset.
            using (BeginChangeTransaction())
            {
                var i = 0;
                foreach (var item in collection)
                {
                    // Each item goes right after the previous one, so the block keeps the source
                    // order. Index 2 with {a, b} puts a at 2 and b at 3.
                    InsertItem(index + i, item);
                    i++;
                }
            }
        }

        /// <summary>
        /// Removes the given number of elements from the ObservableCollection(Of T) starting at the 
        /// specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which elements shoud be removed.</param>
        /// <param name="count">The number of elements to remove.</param>
        public void RemoveRange(int index, int count)
        {
            if (index < 0 || count < 0)
                throw new ArgumentOutOfRangeException(index < 0 ? "index" : "count");
            // Written as Count - index so index and count are never added together.
            if (Count - index < count)
                throw new ArgumentOutOfRangeException("count", "Not enough elements in the collection");
            using (BeginChangeTransaction())
            {
                for (var i = 0; i < count; i++)
                {
                    // Later elements shift down after each removal, so the same index takes the
                    // next one. Index 1 with count 3 removes the items originally at 1, 2 and 3.
                    RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Removes the elements of a collection into the ObservableCollection(Of T).
        /// </summary>
        /// <param name="collection">The collection whose elements should be removed into the ObservableCollection(Of T).</param>
        public void Remove(IEnumerable<T> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");
            using (BeginChangeTransaction())
            {
                // Items not in the list are skipped, and each call removes only the first equal
                // item.
                foreach (var item in collection)
                    base.Remove(item);
            }
        }

        private void IncTransactionCounter()
        {
            Interlocked.Increment(ref _transactionCounter);
        }

        private void DecTransactionCounter()
        {
            var value = Interlocked.Decrement(ref _transactionCounter);
            Debug.Assert(value >= 0,
                "Something is wrong. The transaction counter is below 0. This means, it has been decreased more than it has been increased!");

            if (value == 0)
            {
                // The Reset goes out before the queued property names, so bindings reload the list
                // before Count and similar properties are replayed.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                RaisePropertyChangedEvents();
            }
        }

        private sealed class ChangeTransaction : IDisposable
        {
            private readonly TransactionalObservableCollection<T> _collection;

            public ChangeTransaction(TransactionalObservableCollection<T> collection)
            {
                _collection = collection;
                // The counter rises at construction, so the transaction is open for the whole
                // using block.
                _collection.IncTransactionCounter();
            }

            public void Dispose()
            {
                _collection.DecTransactionCounter();
            }
        }
    }
}
