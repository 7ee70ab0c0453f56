// Stands in for Microsoft's Composite UI Application Block (CAB): a small working replacement with
// only what the tree uses.
using System;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// Holds services, built items and child work items. Services are looked up here, then in the
    /// parents; event topics and UI extension sites live at the root work item. Disposing tears down
    /// the child work items and the items, and disposes those it created.
    /// </summary>
    public class WorkItem : IDisposable
    {
        private readonly EventTopicCollection _eventTopics = new EventTopicCollection();
        private readonly UIExtensionSiteCollection _uiExtensionSites = new UIExtensionSiteCollection();
        private bool _disposed;

        public WorkItem()
        {
            Builder = new WorkItemBuilder(this);
            Services = new ServiceCollection(this);
            Items = new ManagedObjectCollection<object>(this);
            WorkItems = new ManagedObjectCollection<WorkItem>(this);
        }

        public WorkItem Parent { get; internal set; }

        public WorkItem RootWorkItem => Parent == null ? this : Parent.RootWorkItem;

        public IBuilder Builder { get; }

        public ServiceCollection Services { get; }

        public ManagedObjectCollection<object> Items { get; }

        public ManagedObjectCollection<WorkItem> WorkItems { get; }

        public EventTopicCollection EventTopics => RootWorkItem._eventTopics;

        public UIExtensionSiteCollection UIExtensionSites => RootWorkItem._uiExtensionSites;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }
            _disposed = true;
            WorkItems.TearDownAll();
            Items.TearDownAll();
            // Also drops subscriptions of objects built up here but not kept as items.
            EventTopics.RemoveSubscriptions(s => s.WorkItem == this);
            if (Parent != null)
            {
                Parent.WorkItems.Forget(this);
            }
        }
    }
}
