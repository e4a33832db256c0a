using Xamarin.Forms;

namespace BraviNor.UI.Core.Extensions.Controls
{
    /// <summary>
    /// The camera preview; the platform renderer shows the camera's picture in it.
    /// </summary>
    public class CameraView : View
    {
    }
}
