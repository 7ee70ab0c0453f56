using System;
using System.Collections.Generic;

namespace Norvatec.SyteVo.Misc.Utils
{
    /// <summary>Disposes every item added to it, last added first, when it is disposed.</summary>
    public sealed class DisposableCollection<T> : IDisposable where T : IDisposable
    {
        private readonly List<T> _items = new List<T>();

        public void Add(T item)
        {
            _items.Add(item);
        }

        public void Dispose()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                if (_items[i] != null)
                {
                    _items[i].Dispose();
                }
            }
            _items.Clear();
        }
    }
}
