using Xamarin.Forms;

namespace BraviNor.UI.Core.Extensions.Controls
{
    /// <summary>
    /// A list drawn in the app's style by the platform renderers.
    /// </summary>
    public class ThemedListView : ListView
    {
    }
}
