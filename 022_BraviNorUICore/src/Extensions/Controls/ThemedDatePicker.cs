using Xamarin.Forms;

namespace BraviNor.UI.Core.Extensions.Controls
{
    /// <summary>
    /// A date picker drawn in the app's style by the platform renderers.
    /// </summary>
    public class ThemedDatePicker : DatePicker
    {
    }
}
