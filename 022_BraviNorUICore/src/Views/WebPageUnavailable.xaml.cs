/*
 * Code-behind that only loads this page's XAML layout, and any exception from that reaches the
 * caller.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BraviNor.UI.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebPageUnavailable : ContentPage
    {
        public WebPageUnavailable()
        {
            InitializeComponent();
        }
    }
}
