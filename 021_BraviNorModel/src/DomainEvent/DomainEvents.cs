/*
 * Process-wide publish/subscribe registry. Handlers are kept per exact event type in a lazily
 * created dictionary of delegate lists, and that static state is shared by every caller. Register
 * adds a handler to its type's list. Unregister removes it. Raise invokes the handlers in
 * registration order. Unregister and Raise both go through a helper that runs only when the type
 * already has an entry, so raising or unregistering a type with no handlers does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviNor.Model.DomainEvent
{
    public static class DomainEvents
    {
        private static System.Lazy<Dictionary<Type, List<Delegate>>> _eventHandlers = new System.Lazy<Dictionary<Type, List<Delegate>>>(() => new Dictionary<Type, List<Delegate>>());

        public static void Register<TDomainEvent>(Action<TDomainEvent> eventHandler) where TDomainEvent : DomainEvent
        {            
            if(eventHandler == null)
            {
                throw new ArgumentNullException(nameof(eventHandler));
            }

            var events = _eventHandlers.Value;

            // A new type gets a fresh list. For a known type, the delegate is added only if an
            // equal one is absent, so registering the same handler twice still runs it once per
            // Raise.
            if(!events.ContainsKey(typeof(TDomainEvent)))
            {                
                events.Add(typeof(TDomainEvent), new List<Delegate> { eventHandler });
            }
            else if(!events[typeof(TDomainEvent)].Contains(eventHandler))
            {
                events[typeof(TDomainEvent)].Add(eventHandler);
            }            
        }

        public static void Unregister<TDomainEvent>(Action<TDomainEvent> eventHandler) where TDomainEvent : DomainEvent
        {
            PerformActionWhereHandlersExistForEvent<TDomainEvent>(handlersforEvent => 
            {
                // Removing the last handler leaves an empty list under the type key, which Raise
                // then iterates without effect.
                if(handlersforEvent?.Contains(eventHandler) == true)
                {
                    handlersforEvent.Remove(eventHandler);
                }
            });            
        }

        public static void Raise<TDomainEvent>(TDomainEvent domainEvent) where TDomainEvent : DomainEvent
        {
            PerformActionWhereHandlersExistForEvent<TDomainEvent>(handlersforEvent =>
            {
                // ToList copies the handlers first, so a handler that registers or unregisters
                // during Raise doesn't change the list being iterated.
                handlersforEvent?.ToList().ForEach(handler =>
                {
                    try
                    {
                        (handler as Action<TDomainEvent>)?.Invoke(domainEvent);
                    }
                    catch (System.Exception exInner)
                    {
                        // The first handler that throws stops the loop, so later handlers don't
                        // run. The error surfaces wrapped, with the event type's name in the
                        // message.
                        throw new ApplicationException($"Exception occurred when invoking DomainEvent delegate for '{typeof(TDomainEvent).Name}'", exInner);
                    }
                });
            }); 
        }

        /// <summary>
        /// Lookup is by exact type, so handlers registered for a base event type aren't called when
        /// a derived event is raised.
        /// </summary>
        private static void PerformActionWhereHandlersExistForEvent<TDomainEvent>(Action<List<Delegate>> performDelegatesAction) where TDomainEvent : DomainEvent
        {
            if (_eventHandlers.Value.ContainsKey(typeof(TDomainEvent)))
            {
                performDelegatesAction.Invoke(_eventHandlers.Value[typeof(TDomainEvent)]);
            }
        }
    }
}
