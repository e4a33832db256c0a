// Stands in for Prism's event aggregator (Prism.Events): IEventAggregator, EventAggregator, PubSubEvent<T>.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Prism.Events
{
    /// <summary>
    /// Hands out one instance of each event type, through which publishers reach subscribers.
    /// </summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <inheritdoc />
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                    _events[typeof(TEventType)] = existing = new TEventType();
                return (TEventType)existing;
            }
        }
    }

    /// <summary>
    /// Base of the events handed out by <see cref="IEventAggregator"/>.
    /// </summary>
    public abstract class EventBase
    {
    }

    /// <summary>
    /// An event carrying a <typeparamref name="TPayload"/>. Subscribers are held weakly: one whose object is gone
    /// is dropped, so a view model that is no longer used is not called.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<(WeakReference Target, MethodInfo Method, Action<TPayload> Static)> _subscriptions =
            new List<(WeakReference, MethodInfo, Action<TPayload>)>();

        public void Subscribe(Action<TPayload> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            lock (_subscriptions)
                _subscriptions.Add(action.Target == null
                    ? (null, null, action)
                    : (new WeakReference(action.Target), action.Method, null));
        }

        /// <summary>
        /// Calls every live subscriber with the payload, on the publisher's thread, in subscription order.
        /// </summary>
        public void Publish(TPayload payload)
        {
            var actions = new List<Action<TPayload>>();
            lock (_subscriptions)
            {
                foreach (var subscription in _subscriptions.ToList())
                {
                    var target = subscription.Target?.Target;
                    if (subscription.Static != null)
                        actions.Add(subscription.Static);
                    else if (target != null)
                        actions.Add((Action<TPayload>)subscription.Method.CreateDelegate(typeof(Action<TPayload>), target));
                    else
                        _subscriptions.Remove(subscription);
                }
            }

            foreach (var action in actions)
                action(payload);
        }
    }
}
