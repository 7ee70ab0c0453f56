/*
 * Exposes one pin of a FlexiLoop node for a tag name view: its pin type, clamp, fixed and editable
 * names, image, visibility and position. The background colour is nullable, so a pin may have
 * none, and the pin raises property change notices and is disposable.
 */
using System;
using System.ComponentModel;
using SolsaTra.V1_6_1.Module.FlexiLoop;
using SolsaTra.V1.Misc;
using System.Drawing;

namespace SolsaTra.PrivateInterfaces.Module.TagNameManager
{
    public interface ITnmFlexiLoopNodePin : INotifyPropertyChanged, IDisposable
    {
        FlexiLoopPinType Type { get; }
        string Clamp { get; }
        string FixedName { get; }
        bool CanEditTagName { get; }
        string TagName { get; set; }
        IImageAccess Image { get; }
        bool IsVisible { get; }
        Color? BackgroundColor { get; }
        string Position { get; }
    }
}
