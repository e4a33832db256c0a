/*
 * Forwards an event raised by the attached view to a bound ICommand. On attach it finds the event
 * by name through reflection and compiles an expression-tree delegate of the event's handler type,
 * which calls OnFired with the event's last argument. OnFired chooses the command parameter: the
 * event args, optionally passed through a converter, or else the bound CommandParameter. The
 * delegate and event info stored on attach are used on detach to unsubscribe.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace BraviNor.UI.Core.Extensions.Behaviors
{
    public class EventToCommand : BindableBehavior<View>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create("EventName", typeof(string), typeof(EventToCommand), null);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(EventToCommand), null);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(EventToCommand), null);
        public static readonly BindableProperty EventArgsConverterProperty = BindableProperty.Create("EventArgsConverter", typeof(IValueConverter), typeof(EventToCommand), null);
        public static readonly BindableProperty EventArgsConverterParameterProperty = BindableProperty.Create("EventArgsConverterParameter", typeof(object), typeof(EventToCommand), null);

        /// <summary>
        /// Compiled delegate kept so the same instance can be removed on detach; it stays null when
        /// nothing was subscribed.
        /// </summary>
        private Delegate _handler;
        /// <summary>
        /// Event found on attach; detach reads it only when _handler is set.
        /// </summary>
        private EventInfo _eventInfo;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public IValueConverter EventArgsConverter
        {
            get => (IValueConverter)GetValue(EventArgsConverterProperty);
            set => SetValue(EventArgsConverterProperty, value);
        }

        public object EventArgsConverterParameter
        {
            get => GetValue(EventArgsConverterParameterProperty);
            set => SetValue(EventArgsConverterParameterProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);

            var events = bindable.GetType().GetRuntimeEvents();

            // If the view type exposes no events at all, nothing is subscribed and no error is
            // raised, which leaves _handler null.
            if (events.Any())
            {
                // Matches by exact, case-sensitive name, and the first event with that name wins.
                _eventInfo = events.FirstOrDefault(e => e.Name == EventName);

                if (_eventInfo == null)
                {
                    throw new ArgumentException(string.Format("EventToCommand: Can't find any event named '{0}' on attached type", EventName));
                }
                else
                {
                    AddEventHandler(_eventInfo, bindable, OnFired);
                }
            }
        }

        protected override void OnDetachingFrom(View bindable)
        {
            if (_handler != null)
            {
                // Removes the same delegate instance that was added. Nothing is removed if attach
                // found no events.
                _eventInfo.RemoveEventHandler(bindable, _handler);
            }

            base.OnDetachingFrom(bindable);
        }

        private void AddEventHandler(EventInfo eventInfo, object item, Action<EventArgs> action)
        {
            // Creates one parameter expression per parameter of the handler type's Invoke method,
            // for example (object sender, EventArgs e) for EventHandler, so the lambda fits any
            // event delegate signature.
            var eventParams = eventInfo.EventHandlerType.GetRuntimeMethods().First(rtm => rtm.Name == "Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToList();
            var actionMethodInfo = action.GetMethodInfo();
            var actionTarget = Expression.Constant(this);
            // Passes only the last parameter to OnFired. For the usual (sender, args) shape that
            // is the args object, and Expression.Call requires its type to be assignable to
            // EventArgs.
            var actionCall = Expression.Call(actionTarget, actionMethodInfo, eventParams.Last());

            // Compiles a lambda of the event's own delegate type whose body calls OnFired on this
            // behavior instance.
            this._handler = Expression.Lambda(eventInfo.EventHandlerType, actionCall, eventParams).Compile();

            eventInfo.AddEventHandler(item, this._handler);
        }

        private void OnFired(EventArgs e)
        {
            // Checked when the event fires, not on attach, so a missing binding surfaces on the
            // first event.
            if (Command == null)
            {
                throw new InvalidOperationException("No command available, Is Command properly set up?");
            }

            var parameter = CommandParameter;

            // EventArgs.Empty is treated like no arguments, so the bound CommandParameter is kept.
            // Any other args replace it: for example, a TextChangedEventArgs becomes the parameter
            // unless a converter is set.
            if (e != null && e != EventArgs.Empty)
            {
                parameter = e;

                if (EventArgsConverter != null)
                {
                    // The converter receives the raw args, target type object and the current UI
                    // culture. Its result, even null, becomes the parameter.
                    parameter = EventArgsConverter.Convert(e, typeof(object), EventArgsConverterParameter, CultureInfo.CurrentUICulture);
                }
            }

            // Throws only when the args are null and no CommandParameter is bound. With
            // EventArgs.Empty and no bound parameter, execution continues with a null parameter.
            if ((e == null) && (CommandParameter == null))
            {
                throw new InvalidOperationException("You need a CommandParameter");
            }

            // CanExecute is checked with the same parameter that Execute receives, and a false
            // result skips the call without any error.
            if (Command.CanExecute(parameter))
            {
                Command.Execute(parameter);
            }
        }
    }
}
