/*
 * Exposes one FlexiLoop node for a tag name view: its fixed and editable names, image, pins,
 * visibility, index and position. It raises property change notices and is disposable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using SolsaTra.V1.Misc;

namespace SolsaTra.PrivateInterfaces.Module.TagNameManager
{
    public interface ITnmFlexiLoopNode : INotifyPropertyChanged, IDisposable
    {
        string FixedName { get; }
        bool CanEditTagName { get; }
        string TagName { get; set; }
        IImageAccess Image { get; }
        IEnumerable<ITnmFlexiLoopNodePin> Pins { get; }
        bool IsVisible { get; }
        int Index { get; }
        string Position { get; }
    }
}
