using Xamarin.Forms;

namespace BraviNor.UI.Core.Extensions.Controls
{
    /// <summary>
    /// A search bar drawn in the app's style by the platform renderers.
    /// </summary>
    public class ThemedSearchBar : SearchBar
    {
    }
}
