// Stands in for Microsoft's Composite UI Application Block (CAB): a small working replacement with
// only what the tree uses.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.UIElements
{
    /// <summary>Puts UI elements into (and takes them out of) the element a site was registered for.</summary>
    public interface IUIElementAdapter
    {
        object Add(object uiElement);

        void Remove(object uiElement);
    }

    public class ToolStripItemCollectionUIAdapter : IUIElementAdapter
    {
        private readonly ToolStripItemCollection _collection;

        public ToolStripItemCollectionUIAdapter(ToolStripItemCollection collection)
        {
            _collection = collection;
        }

        public object Add(object uiElement)
        {
            _collection.Add((ToolStripItem)uiElement);
            return uiElement;
        }

        public void Remove(object uiElement) => _collection.Remove((ToolStripItem)uiElement);
    }

    public class UIExtensionSite
    {
        private readonly IUIElementAdapter _adapter;
        private readonly List<object> _items = new List<object>();

        internal UIExtensionSite(IUIElementAdapter adapter)
        {
            _adapter = adapter;
        }

        public int Count => _items.Count;

        public TElement Add<TElement>(TElement uiElement)
        {
            object added = _adapter.Add(uiElement);
            _items.Add(added);
            return (TElement)added;
        }

        public void Remove(object uiElement)
        {
            _adapter.Remove(uiElement);
            _items.Remove(uiElement);
        }

        public bool Contains(object uiElement) => _items.Contains(uiElement);
    }

    /// <summary>
    /// Named sites (of the root work item). A site is registered for an <see cref="IUIElementAdapter"/>,
    /// a <see cref="ToolStrip"/>, a <see cref="ToolStripDropDownItem"/> or a <see cref="ToolStripItemCollection"/>.
    /// </summary>
    public class UIExtensionSiteCollection
    {
        private readonly Dictionary<string, UIExtensionSite> _sites = new Dictionary<string, UIExtensionSite>();

        public UIExtensionSite this[string siteName] => _sites[siteName];

        public bool Contains(string siteName) => _sites.ContainsKey(siteName);

        public void RegisterSite(string siteName, object uiElement) => _sites.Add(siteName, new UIExtensionSite(CreateAdapter(uiElement)));

        public void UnregisterSite(string siteName) => _sites.Remove(siteName);

        private static IUIElementAdapter CreateAdapter(object uiElement)
        {
            switch (uiElement)
            {
                case IUIElementAdapter adapter:
                    return adapter;
                case ToolStrip strip:
                    return new ToolStripItemCollectionUIAdapter(strip.Items);
                case ToolStripDropDownItem item:
                    return new ToolStripItemCollectionUIAdapter(item.DropDownItems);
                case ToolStripItemCollection items:
                    return new ToolStripItemCollectionUIAdapter(items);
                default:
                    throw new ArgumentException("No UI element adapter for " + uiElement + ".", nameof(uiElement));
            }
        }
    }
}
