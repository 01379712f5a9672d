// Stand-in for Prism 2's presentation events (Microsoft.Practices.Composite.Presentation.Events):
// the event aggregator and the typed event with subscribe, filter, thread option, weak or strong
// subscriber references, unsubscribe and publish.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Practices.Composite.Events;

namespace Microsoft.Practices.Composite.Presentation.Events
{
    /// <summary>Hands out one instance of each event type.</summary>
    public partial class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase
        {
            lock (_events)
            {
                EventBase existing;
                if (!_events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = Activator.CreateInstance<TEventType>();
                    _events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    /// <summary>
    /// A delegate held strongly, or (when the subscriber is not to be kept alive) through a weak
    /// reference to its target, so that a collected subscriber drops out.
    /// </summary>
    internal sealed class DelegateReference
    {
        private readonly Delegate _strong;
        private readonly WeakReference _target;
        private readonly MethodInfo _method;
        private readonly Type _delegateType;

        public DelegateReference(Delegate @delegate, bool keepReferenceAlive)
        {
            if (@delegate == null)
                throw new ArgumentNullException("delegate");
            if (keepReferenceAlive || @delegate.Target == null)
            {
                _strong = @delegate;
            }
            else
            {
                _target = new WeakReference(@delegate.Target);
                _method = @delegate.Method;
                _delegateType = @delegate.GetType();
            }
        }

        public Delegate Target
        {
            get
            {
                if (_strong != null)
                    return _strong;
                var target = _target.Target;
                return target == null ? null : Delegate.CreateDelegate(_delegateType, target, _method);
            }
        }

        public bool Matches(Delegate @delegate)
        {
            if (_strong != null)
                return _strong.Equals(@delegate);
            return _target.Target == @delegate.Target && _method == @delegate.Method;
        }
    }

    internal sealed class EventSubscription<TPayload> : IEventSubscription
    {
        private readonly DelegateReference _action;
        private readonly DelegateReference _filter;
        private readonly ThreadOption _threadOption;
        private readonly SynchronizationContext _context;

        public EventSubscription(DelegateReference action, DelegateReference filter, ThreadOption threadOption, SynchronizationContext context)
        {
            _action = action;
            _filter = filter;
            _threadOption = threadOption;
            _context = context;
        }

        public SubscriptionToken SubscriptionToken { get; set; }

        public DelegateReference Action { get { return _action; } }

        public Action<object[]> GetExecutionStrategy()
        {
            var action = (Action<TPayload>)_action.Target;
            var filter = _filter == null ? (p => true) : (Predicate<TPayload>)_filter.Target;
            if (action == null || filter == null)
                return null;
            return arguments =>
            {
                var payload = arguments != null && arguments.Length > 0 && arguments[0] != null ? (TPayload)arguments[0] : default(TPayload);
                if (!filter(payload))
                    return;
                switch (_threadOption)
                {
                    case ThreadOption.BackgroundThread:
                        ThreadPool.QueueUserWorkItem(_ => action(payload));
                        break;
                    // Here UIThread posts the action to the synchronization context that was
                    // current at subscription. When there was none, or the publisher already runs
                    // under that context, the action runs on the publishing thread. Prism 2
                    // instead hands the action to the UI dispatcher.
                    case ThreadOption.UIThread:
                        if (_context != null && _context != SynchronizationContext.Current)
                            _context.Post(_ => action(payload), null);
                        else
                            action(payload);
                        break;
                    default:
                        action(payload);
                        break;
                }
            };
        }
    }

    public partial class CompositePresentationEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);
        }

        /// <summary>
        /// Without keepSubscriberReferenceAlive the event holds the subscriber weakly: once it is
        /// collected, its subscription is dropped. The UI thread option posts to the
        /// synchronization context current at subscription.
        /// </summary>
        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            var subscription = new EventSubscription<TPayload>(
                new DelegateReference(action, keepSubscriberReferenceAlive),
                filter == null ? null : new DelegateReference(filter, keepSubscriberReferenceAlive),
                threadOption,
                threadOption == ThreadOption.UIThread ? SynchronizationContext.Current : null);
            return InternalSubscribe(subscription);
        }

        public virtual void Publish(TPayload payload)
        {
            InternalPublish(payload);
        }

        public virtual void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (Subscriptions)
            {
                var match = Subscriptions.OfType<EventSubscription<TPayload>>().FirstOrDefault(s => s.Action.Matches(subscriber));
                if (match != null)
                    Subscriptions.Remove(match);
            }
        }

        public virtual bool Contains(Action<TPayload> subscriber)
        {
            lock (Subscriptions)
            {
                return Subscriptions.OfType<EventSubscription<TPayload>>().Any(s => s.Action.Matches(subscriber));
            }
        }
    }
}
