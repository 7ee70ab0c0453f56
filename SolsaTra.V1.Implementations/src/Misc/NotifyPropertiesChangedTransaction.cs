using System;
using System.Collections.Generic;
using SolsaTra.V1.Misc;

namespace SolsaTra.V1.Implementations.Misc
{
    /// <summary>Owner of a <see cref="NotifyPropertiesChangedTransaction"/>: told once per outermost transaction.</summary>
    public interface ITransactionalNotifyPropertiesChanged
    {
        void OnChanged(NotifyPropertiesChanged args);
    }

    /// <summary>
    /// Collects changed property names while transactions are open (they nest) and reports them
    /// to the owner once, when the outermost one is disposed; outside a transaction each change
    /// is reported at once.
    /// </summary>
    public sealed class NotifyPropertiesChangedTransaction : IDisposable
    {
        private readonly ITransactionalNotifyPropertiesChanged _owner;
        private readonly List<string> _changed = new List<string>();
        private int _depth;

        public NotifyPropertiesChangedTransaction(ITransactionalNotifyPropertiesChanged owner)
        {
            _owner = owner;
        }

        public void BeginTransaction()
        {
            _depth++;
        }

        public void OnPropertyChanged(string property)
        {
            if (_depth == 0)
            {
                _owner.OnChanged(new NotifyPropertiesChanged(property));
            }
            else if (!_changed.Contains(property))
            {
                _changed.Add(property);
            }
        }

        public void Dispose()
        {
            if (_depth > 0 && --_depth == 0 && _changed.Count > 0)
            {
                NotifyPropertiesChanged args = new NotifyPropertiesChanged(_changed);
                _changed.Clear();
                _owner.OnChanged(args);
            }
        }
    }
}
