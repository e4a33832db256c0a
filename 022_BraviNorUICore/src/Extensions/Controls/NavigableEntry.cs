using System.Windows.Input;
using Xamarin.Forms;

namespace BraviNor.UI.Core.Extensions.Controls
{
    /// <summary>
    /// A field that is not typed into: selecting it runs Command with CommandParameter, which opens
    /// the screen the value is chosen on.
    /// </summary>
    public class NavigableEntry : Entry
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(NavigableEntry));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(NavigableEntry));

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

        /// <summary>
        /// Called when the field is tapped or focused. Nothing runs while the field is disabled or
        /// the command cannot execute.
        /// </summary>
        public void Select()
        {
            if (IsEnabled && Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
