// Stands in for Microsoft's Composite UI Application Block (CAB): a small working replacement with
// only what the tree uses.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    public class EventTopic
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        internal EventTopic(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public void AddSubscription(object subscriber, string handlerMethodName, WorkItem workItem, ThreadOption threadOption)
        {
            var subscription = new Subscription(subscriber, subscriber.GetType().GetMethod(handlerMethodName), workItem, threadOption);
            lock (_subscriptions)
            {
                _subscriptions.Add(subscription);
            }
        }

        public void RemoveSubscription(object subscriber, string handlerMethodName)
        {
            RemoveAll(s => ReferenceEquals(s.Subscriber, subscriber) && s.Method.Name == handlerMethodName);
        }

        /// <summary>
        /// Calls the subscribers in scope: all (Global), those subscribed in <paramref name="workItem"/>
        /// (WorkItem), or in it and its descendants (Descendants). Exceptions of subscribers called on
        /// the firing thread propagate.
        /// </summary>
        public void Fire(object sender, EventArgs e, WorkItem workItem, PublicationScope scope)
        {
            Subscription[] subscriptions;
            lock (_subscriptions)
            {
                subscriptions = _subscriptions.ToArray();
            }
            // In this stub, an exception from a subscriber called on the firing thread ends this
            // loop at once, so later subscribers are not called. CAB instead calls every
            // subscriber and then throws one EventTopicException that holds the collected
            // exceptions.
            foreach (Subscription s in subscriptions)
            {
                if (scope == PublicationScope.Global || s.WorkItem == workItem
                    || scope == PublicationScope.Descendants && IsDescendant(s.WorkItem, workItem))
                {
                    s.Invoke(sender, e);
                }
            }
        }

        internal void RemoveAll(Predicate<Subscription> match)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(match);
            }
        }

        private static bool IsDescendant(WorkItem wi, WorkItem ancestor)
        {
            for (; wi != null; wi = wi.Parent)
            {
                if (wi == ancestor)
                {
                    return true;
                }
            }
            return false;
        }
    }

    internal sealed class Subscription
    {
        private readonly ThreadOption _thread;
        private readonly SynchronizationContext _context;

        public Subscription(object subscriber, MethodInfo method, WorkItem workItem, ThreadOption thread)
        {
            Subscriber = subscriber;
            Method = method;
            WorkItem = workItem;
            _thread = thread;
            // The UI context is the one current when subscribing; without one, calls stay synchronous.
            _context = SynchronizationContext.Current as WindowsFormsSynchronizationContext;
        }

        public object Subscriber { get; }

        public MethodInfo Method { get; }

        public WorkItem WorkItem { get; }

        public void Invoke(object sender, EventArgs e)
        {
            object[] args = { sender, e };
            if (_thread == ThreadOption.Background)
            {
                ThreadPool.QueueUserWorkItem(_ => Call(args));
            }
            else if (_thread == ThreadOption.UserInterface && _context != null)
            {
                _context.Post(_ => Call(args), null);
            }
            else
            {
                Call(args);
            }
        }

        private void Call(object[] args)
        {
            try
            {
                Method.Invoke(Subscriber, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }
    }
}
