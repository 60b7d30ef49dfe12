// Stand-in for the Composite UI Application Block (CAB): the event broker and its event arguments.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    public enum ThreadOption
    {
        Publisher,
        UserInterface
    }

    /// <summary>Subscribes the method to the topic when its object is built by a work item.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class EventSubscriptionAttribute : Attribute
    {
        public EventSubscriptionAttribute(string topic)
        {
            Topic = topic;
        }

        public string Topic { get; private set; }

        public ThreadOption Thread { get; set; }
    }

    /// <summary>Event topics by name, made on first use.</summary>
    public class EventTopicCollection
    {
        private readonly Dictionary<string, EventTopic> topics = new Dictionary<string, EventTopic>();

        public EventTopic this[string topicName]
        {
            get
            {
                EventTopic topic;
                if (!topics.TryGetValue(topicName, out topic))
                {
                    topic = new EventTopic();
                    topics.Add(topicName, topic);
                }
                return topic;
            }
        }
    }

    /// <summary>
    /// Calls every subscriber when fired; a UserInterface subscriber is called through the
    /// SynchronizationContext that was current when it subscribed, if there was one.
    /// </summary>
    public class EventTopic
    {
        private readonly List<Action<object, EventArgs>> subscribers = new List<Action<object, EventArgs>>();

        internal void Subscribe(object subscriber, MethodInfo handler, ThreadOption thread)
        {
            Action<object, EventArgs> call = (sender, e) => handler.Invoke(subscriber, new object[] { sender, e });
            SynchronizationContext context = thread == ThreadOption.UserInterface ? SynchronizationContext.Current : null;
            subscribers.Add(context == null ? call : (sender, e) => context.Send(state => call(sender, e), null));
        }

        public void Fire(object sender, EventArgs e)
        {
            foreach (Action<object, EventArgs> subscriber in subscribers.ToArray())
                subscriber(sender, e);
        }
    }
}

namespace Microsoft.Practices.CompositeUI.Utility
{
    public class DataEventArgs<T> : EventArgs
    {
        public DataEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }
}
