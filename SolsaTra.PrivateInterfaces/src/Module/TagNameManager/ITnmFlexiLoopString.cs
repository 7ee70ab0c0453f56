/*
 * Exposes one FlexiLoop string as the top of a string, node and pin tree for tag names. It carries
 * fixed and editable names, its nodes, image, containing module, index, visibility and position,
 * and it raises change notices and is disposable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using SolsaTra.V1.Misc;
using SolsaTra.V1.Module.Module;

namespace SolsaTra.PrivateInterfaces.Module.TagNameManager
{
    public interface ITnmFlexiLoopString : INotifyPropertyChanged, IDisposable
    {
        string FixedName { get; }
        bool CanEditTagName { get; }
        string TagName { get; set; }
        IEnumerable<ITnmFlexiLoopNode> Nodes { get; }
        IImageAccess Image { get; }
        IModule Container { get; }
        int Index { get; }
        bool IsVisible { get; }
        string Position { get; }
    }
}
