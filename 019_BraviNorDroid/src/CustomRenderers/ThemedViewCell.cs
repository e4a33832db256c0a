using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BraviNor.Droid.CustomRenderers
{
    /// <summary>
    /// Android implementation of a view cell
    /// </summary>
    public class ThemedViewCell : ViewCellRenderer
    {
    }
}
