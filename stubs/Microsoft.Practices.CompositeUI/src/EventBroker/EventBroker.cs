// Stands in for Microsoft's Composite UI Application Block (CAB): a small working replacement with
// only what the tree uses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>Where a subscriber is called: on the firing thread, on the thread pool, or on the UI thread.</summary>
    public enum ThreadOption
    {
        Publisher,
        Background,
        UserInterface
    }

    /// <summary>Which subscribers a fire reaches, by the work item they subscribed in.</summary>
    public enum PublicationScope
    {
        Global,
        WorkItem,
        Descendants
    }

    /// <summary>Subscribes a method <c>void H(object sender, TArgs e)</c> to a topic when its object is built.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class EventSubscriptionAttribute : Attribute
    {
        public EventSubscriptionAttribute(string topic)
        {
            Topic = topic;
        }

        public string Topic { get; }

        public ThreadOption Thread { get; set; }
    }

    /// <summary>The topics of a root work item; the indexer creates a topic on first use.</summary>
    public class EventTopicCollection
    {
        private readonly Dictionary<string, EventTopic> _topics = new Dictionary<string, EventTopic>();

        public EventTopic this[string topicName]
        {
            get
            {
                lock (_topics)
                {
                    EventTopic topic;
                    if (!_topics.TryGetValue(topicName, out topic))
                    {
                        _topics.Add(topicName, topic = new EventTopic(topicName));
                    }
                    return topic;
                }
            }
        }

        public bool Contains(string topicName)
        {
            lock (_topics)
            {
                return _topics.ContainsKey(topicName);
            }
        }

        internal void RemoveSubscriptions(Predicate<Subscription> match)
        {
            EventTopic[] topics;
            lock (_topics)
            {
                topics = _topics.Values.ToArray();
            }
            foreach (EventTopic topic in topics)
            {
                topic.RemoveAll(match);
            }
        }
    }
}
