/*
 * Keeps the registered extensions in a list and treats those that are IProcessImageGroup as its
 * groups. Every change report goes through NotifyPIChange: outside a transaction it raises Changed
 * at once, and inside one it is queued. BeginChangeTransaction raises a depth counter and returns
 * one shared disposable whose Dispose lowers the counter again. When the depth returns to zero,
 * the queued changes fire together in one event. Access to the lists and the counter happens under
 * one lock, while events are raised outside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvatec.SyteVo.Misc.Utils;
using SolsaTra.V1.PI;
using SolsaTra.V1.PI.Changes;
using SolsaTra.V1.Station.PI;

namespace SolsaTra.V1.Implementations.PI
{
    /// <summary>
    /// The station's process image: the groups of the registered extensions (head and modules).
    /// Changes are reported at once, or inside (nested) transactions collected and reported once
    /// when the outermost transaction ends.
    /// </summary>
    public sealed class ProcessImage : IProcessImage, IProcessImageEvents, IProcessImageExtensions
    {
        private readonly object _sync = new object();
        private readonly List<object> _extensions = new List<object>();
        private readonly List<object> _changes = new List<object>();
        private readonly Transaction _transaction;
        private int _depth;

        public ProcessImage()
        {
            _transaction = new Transaction(this);
        }

        public event EventHandler<PIChangedEventArgs> Changed;

        public IEnumerable<IProcessImageGroup> Groups
        {
            get { lock (_sync) return _extensions.OfType<IProcessImageGroup>().ToArray(); }
        }

        public IEnumerable<IProcessImageByte> GetBytes(SourceType sourceType)
        {
            return Groups.SelectMany(g => g.GetBytes(sourceType)).ToArray();
        }

        public void RegisterExtension(object extension)
        {
            lock (_sync) _extensions.Add(extension);
            NotifyPIChange(new BitsAddedOrRemoved());
        }

        public void UnregisterExtension(object extension)
        {
            bool removed;
            lock (_sync) removed = _extensions.Remove(extension);
            // Only a real removal reports a change; removing an unknown extension does so
            // silently.
            if (removed) NotifyPIChange(new BitsAddedOrRemoved());
        }

        public void NotifyPIChange(object change)
        {
            lock (_sync)
            {
                if (_depth > 0)
                {
                    _changes.Add(change);
                    return;
                }
            }
            // Fired outside the lock, so handlers that call back in or run long don't hold _sync.
            EventHelper.Fire(Changed, this, new PIChangedEventArgs(change));
        }

        public IDisposable BeginChangeTransaction()
        {
            lock (_sync) _depth++;
            return _transaction;
        }

        private void EndChangeTransaction()
        {
            object[] changes;
            lock (_sync)
            {
                // Example: two nested begins give depth 2. The first Dispose leaves 1 and fires
                // nothing; the second reaches 0 and fires the queue if it holds anything. Extra
                // Dispose calls at depth 0 do nothing.
                if (_depth == 0 || --_depth > 0 || _changes.Count == 0) return;
                changes = _changes.ToArray();
                _changes.Clear();
            }
            EventHelper.Fire(Changed, this, new PIChangedEventArgs(changes));
        }

        /// <summary>
        /// One instance serves every transaction, so disposing the same handle twice ends two
        /// levels.
        /// </summary>
        private sealed class Transaction : IDisposable
        {
            private readonly ProcessImage _owner;

            public Transaction(ProcessImage owner)
            {
                _owner = owner;
            }

            public void Dispose()
            {
                _owner.EndChangeTransaction();
            }
        }
    }
}
