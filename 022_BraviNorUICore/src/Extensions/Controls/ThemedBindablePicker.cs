using Xamarin.Forms;

namespace BraviNor.UI.Core.Extensions.Controls
{
    /// <summary>
    /// A picker drawn in the app's style by the platform renderers; its items and selection bind through ItemsSource and SelectedItem.
    /// </summary>
    public class ThemedBindablePicker : Picker
    {
    }
}
