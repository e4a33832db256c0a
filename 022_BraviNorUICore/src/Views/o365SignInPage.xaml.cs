/*
 * Code-behind that loads the o365SignInPage layout and passes platform parameters to its
 * o365SignInPageViewModel.
 */
using System;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraviNor.UI.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class o365SignInPage : ContentPage
    {   
        public IPlatformParameters PlatformParameters
        {
            // The cast fails unless BindingContext already holds an o365SignInPageViewModel.
            set { ((o365SignInPageViewModel)BindingContext).PlatformParameters = value; }
        }
        
        public o365SignInPage()
        {
            try
            {
                // Any exception here is discarded, so the page is still created even if its layout
                // failed to load.
                InitializeComponent();               
            }
            catch (Exception)
            {
            }
        }
    }
}
