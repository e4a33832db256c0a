using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace BraviNor.UI.Core.Extensions.Controls
{
    /// <summary>
    /// A picker drawn in the app's style by the platform renderers; its items and selection bind through ItemsSource and SelectedItem.
    /// </summary>
    public class ThemedBindablePicker : Picker
    {
        /// <summary>
        /// The items: any sequence (view models offer theirs as IEnumerable), listed for the picker as they are bound.
        /// </summary>
        public static new readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ThemedBindablePicker),
            propertyChanged: (bindable, oldValue, newValue) => bindable.SetValue(Picker.ItemsSourceProperty, (newValue as IEnumerable)?.Cast<object>().ToList()));

        public new IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
    }
}
