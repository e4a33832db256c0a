using System.ComponentModel;
using BraviNor.UI.Core.Constants.AutomationId;
using Xamarin.Forms;

namespace BraviNor.UI.Core.Extensions.Controls
{
    /// <summary>
    /// A labelled form field: the label (DisplayName) above the control that edits the value (Input,
    /// the element's content in XAML). Value is bound to what the control edits; a mandatory field
    /// holds a value when Value is neither null nor blank text. Validating marks an invalid field's
    /// label in red.
    /// </summary>
    [ContentProperty(nameof(Input))]
    public class InputBox : ContentView
    {
        public static readonly BindableProperty DisplayNameProperty = BindableProperty.Create(nameof(DisplayName), typeof(string), typeof(InputBox), string.Empty);

        public static readonly BindableProperty IsMandatoryProperty = BindableProperty.Create(nameof(IsMandatory), typeof(bool), typeof(InputBox), false,
            propertyChanged: (bindable, oldValue, newValue) => ((InputBox)bindable).ValidateMandatoryValue(false));

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(object), typeof(InputBox), null,
            propertyChanged: (bindable, oldValue, newValue) => ((InputBox)bindable).ValidateMandatoryValue(false));

        public static readonly BindableProperty InputProperty = BindableProperty.Create(nameof(Input), typeof(View), typeof(InputBox), null,
            propertyChanged: (bindable, oldValue, newValue) => ((InputBox)bindable).SetInput((View)oldValue, (View)newValue));

        private readonly Label _label;
        private readonly StackLayout _layout;
        private bool _isValid = true;
        private bool _hasMandatoryValue = true;

        public InputBox()
        {
            _label = new Label { AutomationId = InputBoxControl.LabelDisplayName };
            _label.SetBinding(Label.TextProperty, new Binding(nameof(DisplayName), source: this));
            _layout = new StackLayout { Children = { _label } };
            Content = _layout;
        }

        /// <summary>
        /// Raised with the name of IsValid or HasMandatoryValue when either changes.
        /// </summary>
        public event PropertyChangedEventHandler ValidationChanged;

        public string DisplayName
        {
            get => (string)GetValue(DisplayNameProperty);
            set => SetValue(DisplayNameProperty, value);
        }

        public bool IsMandatory
        {
            get => (bool)GetValue(IsMandatoryProperty);
            set => SetValue(IsMandatoryProperty, value);
        }

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public View Input
        {
            get => (View)GetValue(InputProperty);
            set => SetValue(InputProperty, value);
        }

        public bool IsValid
        {
            get => _isValid;
            private set
            {
                if (_isValid != value)
                {
                    _isValid = value;
                    _label.TextColor = value ? Color.Default : Color.Red;
                    ValidationChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsValid)));
                }
            }
        }

        /// <summary>
        /// True for a field that is not mandatory or holds a value.
        /// </summary>
        public bool HasMandatoryValue
        {
            get => _hasMandatoryValue;
            private set
            {
                if (_hasMandatoryValue != value)
                {
                    _hasMandatoryValue = value;
                    ValidationChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasMandatoryValue)));
                }
            }
        }

        /// <summary>
        /// Checks the value and sets IsValid: a mandatory field without a value is invalid.
        /// </summary>
        public void PerformValidation()
        {
            ValidateMandatoryValue(false);
            IsValid = HasMandatoryValue;
        }

        /// <summary>
        /// Sets HasMandatoryValue from the current value; with onlyWhenShown a hidden or disabled
        /// field keeps what it had.
        /// </summary>
        public void ValidateMandatoryValue(bool onlyWhenShown)
        {
            if (onlyWhenShown && !(IsVisible && IsEnabled))
            {
                return;
            }

            HasMandatoryValue = !IsMandatory || (Value is string text ? !string.IsNullOrWhiteSpace(text) : Value != null);
        }

        private void SetInput(View oldInput, View newInput)
        {
            if (oldInput != null)
            {
                _layout.Children.Remove(oldInput);
            }

            if (newInput != null)
            {
                _layout.Children.Add(newInput);
            }
        }
    }
}
