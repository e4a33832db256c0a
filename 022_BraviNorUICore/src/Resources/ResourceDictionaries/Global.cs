using Xamarin.Forms;

namespace BraviNor.UI.Core.Resources.ResourceDictionaries
{
    /// <summary>
    /// Values the platform renderers share; fontSizeInputLabel is the text size of the input
    /// fields.
    /// </summary>
    public class Global : ResourceDictionary
    {
        public Global()
        {
            Add("fontSizeInputLabel", new OnPlatform<double> { Android = 14 });
        }
    }
}
