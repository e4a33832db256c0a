/*
 * Code-behind for SalesInvoiceSRAPage; its constructor only builds the controls declared in its
 * XAML file.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraviNor.UI.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SalesInvoiceSRAPage : ContentPage
    {
        public SalesInvoiceSRAPage()
        {
            InitializeComponent();
        }
    }
}
