// Stands in for Microsoft's Composite UI Application Block (CAB): a small working replacement with
// only what the tree uses.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>Services of one work item by type; lookups go on to the parent work items.</summary>
    public class ServiceCollection
    {
        private readonly WorkItem _owner;
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        internal ServiceCollection(WorkItem owner)
        {
            _owner = owner;
        }

        public void Add<TService>(TService service) => Add(typeof(TService), service);

        /// <exception cref="ArgumentException">this work item already has a service of that type</exception>
        public void Add(Type serviceType, object service) => _services.Add(serviceType, service);

        public TService Get<TService>() => (TService)Get(typeof(TService), false);

        public TService Get<TService>(bool ensureExists) => (TService)Get(typeof(TService), ensureExists);

        public object Get(Type serviceType) => Get(serviceType, false);

        /// <summary>A work item asking for <see cref="WorkItem"/> gets itself.</summary>
        public object Get(Type serviceType, bool ensureExists)
        {
            if (serviceType == typeof(WorkItem))
            {
                return _owner;
            }
            for (WorkItem wi = _owner; wi != null; wi = wi.Parent)
            {
                object service;
                if (wi.Services._services.TryGetValue(serviceType, out service))
                {
                    return service;
                }
            }
            if (ensureExists)
            {
                throw new ServiceMissingException(serviceType);
            }
            return null;
        }
    }

    /// <summary>Injects a service into a property (by the property's type unless <see cref="Type"/> is set).</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class ServiceDependencyAttribute : Attribute
    {
        public bool Required { get; set; } = true;

        public Type Type { get; set; }
    }

    public class ServiceMissingException : Exception
    {
        public ServiceMissingException(Type serviceType)
            : base("The service " + serviceType + " is not available in the work item.")
        {
        }
    }
}
