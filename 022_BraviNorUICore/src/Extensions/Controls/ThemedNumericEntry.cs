using Xamarin.Forms;

namespace BraviNor.UI.Core.Extensions.Controls
{
    /// <summary>
    /// An entry for amounts, with the numeric keyboard, drawn in the app's style by the platform
    /// renderers.
    /// </summary>
    public class ThemedNumericEntry : Entry
    {
        public ThemedNumericEntry()
        {
            Keyboard = Keyboard.Numeric;
        }
    }
}
