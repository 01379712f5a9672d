// Stand-in for Prism 2's CompositePresentationEvent (Microsoft.Practices.Composite.Presentation.Events):
// keeps its subscribers and calls each on Publish, on the publishing thread.
using System;
using System.Collections.Generic;
using Microsoft.Practices.Composite.Events;

namespace Microsoft.Practices.Composite.Presentation.Events
{
    public partial class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            lock (_subscribers) _subscribers.Add(action);
        }

        public void Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            Subscribe(action);
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            lock (_subscribers) _subscribers.Remove(action);
        }

        public bool Contains(Action<TPayload> action)
        {
            lock (_subscribers) return _subscribers.Contains(action);
        }

        public virtual void Publish(TPayload payload)
        {
            Action<TPayload>[] current;
            lock (_subscribers) current = _subscribers.ToArray();
            foreach (Action<TPayload> action in current)
                action(payload);
        }
    }
}
