/*
 * Code-behind that loads the PreReqPage layout and passes platform parameters through to the
 * page's view model.
 */
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraviNor.UI.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreReqPage : ContentPage
    {
        public IPlatformParameters PlatformParameters
        {
            // The cast fails unless BindingContext already holds a PreReqPageViewModel, so the
            // view model must be bound before this setter runs.
            set { ((PreReqPageViewModel)BindingContext).PlatformParameters = value; }
        }

        public PreReqPage()
        {
            InitializeComponent();
        }
    }
}
