// Stands in for Microsoft's Composite UI Application Block (CAB): a small working replacement with
// only what the tree uses.
using System;
using System.Reflection;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// Builds objects for one work item: the single public constructor (else the parameterless one)
    /// gets services by parameter type, or new objects for concrete types; then [ServiceDependency]
    /// and [CreateNew] properties are set, [EventSubscription] methods subscribed and
    /// <see cref="IBuilderAware.OnBuiltUp"/> called.
    /// </summary>
    internal sealed class WorkItemBuilder : IBuilder
    {
        private readonly WorkItem _wi;

        public WorkItemBuilder(WorkItem wi)
        {
            _wi = wi;
        }

        public object BuildUp(Type typeToBuild, object existing, string idToBuild)
        {
            object obj = existing ?? Create(typeToBuild);
            if (existing == null && obj is WorkItem child)
            {
                child.Parent = _wi;
            }
            foreach (PropertyInfo p in obj.GetType().GetProperties())
            {
                var dependency = (ServiceDependencyAttribute)Attribute.GetCustomAttribute(p, typeof(ServiceDependencyAttribute));
                if (dependency != null)
                {
                    p.SetValue(obj, _wi.Services.Get(dependency.Type ?? p.PropertyType, dependency.Required), null);
                }
                else if (Attribute.IsDefined(p, typeof(CreateNewAttribute)))
                {
                    p.SetValue(obj, _wi.Items.AddNew(p.PropertyType), null);
                }
            }
            foreach (MethodInfo m in obj.GetType().GetMethods())
            {
                foreach (EventSubscriptionAttribute a in m.GetCustomAttributes(typeof(EventSubscriptionAttribute), true))
                {
                    _wi.EventTopics[a.Topic].AddSubscription(obj, m.Name, _wi, a.Thread);
                }
            }
            (obj as IBuilderAware)?.OnBuiltUp(idToBuild);
            return obj;
        }

        public TItem TearDown<TItem>(TItem item)
        {
            (item as IBuilderAware)?.OnTearingDown();
            _wi.EventTopics.RemoveSubscriptions(s => ReferenceEquals(s.Subscriber, item));
            return item;
        }

        private object Create(Type type)
        {
            ConstructorInfo[] ctors = type.GetConstructors();
            ConstructorInfo ctor = ctors.Length == 1 ? ctors[0] : type.GetConstructor(Type.EmptyTypes);
            if (ctor == null)
            {
                throw new ArgumentException("Cannot build " + type + ": it needs a single public constructor or a parameterless one.");
            }
            ParameterInfo[] parameters = ctor.GetParameters();
            var args = new object[parameters.Length];
            for (int i = 0; i < args.Length; i++)
            {
                Type t = parameters[i].ParameterType;
                args[i] = _wi.Services.Get(t) ?? (t.IsAbstract ? throw new ServiceMissingException(t) : _wi.Items.AddNew(t));
            }
            return ctor.Invoke(args);
        }
    }
}
