/*
 * A disposable page for IConfigDialog; Init receives the hosting dialog, and UI is typed only as
 * object.
 */
using System;
using System.Drawing;

namespace SolsaTra.V1_6_1.Module.ConfigPages
{
    public interface IConfigPage : IDisposable
    {
        string ID { get; }
        Size MinimumSize { get; }

        object UI { get; }
        int SortIndex { get; }
        void Init(IConfigDialog configDialog);
    }
}
