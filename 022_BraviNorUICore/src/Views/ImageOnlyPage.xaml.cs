/*
 * Code-behind for the image-only page; the constructor loads its build-time compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraviNor.UI.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageOnlyPage : ContentPage
    {
        public ImageOnlyPage()
        {
            InitializeComponent();
        }
    }
}
