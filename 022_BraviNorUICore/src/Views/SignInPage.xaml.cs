/*
 * Sign-in page code-behind that loads its XAML, passes platform parameters to its
 * SignInPageViewModel and watches web view navigation. It sends links starting with "http" to the
 * device instead of loading them in the page.
 */
using System;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraviNor.UI.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInPage : ContentPage
    {
        public IPlatformParameters PlatformParameters
        {
            // The cast fails unless BindingContext already holds a SignInPageViewModel when this
            // is set.
            set { ((SignInPageViewModel)BindingContext).PlatformParameters = value; }
        }        
       
        public SignInPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
     
        void Handle_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // The "http" prefix matches both http and https URLs, and any other scheme is left for
            // the web view to load.
            if (e.Url.StartsWith("http", StringComparison.CurrentCulture))
            {
                try
                {
                    // A failure to open the URI is ignored, and the navigation is still cancelled
                    // below.
                    Device.OpenUri(new Uri(e.Url));
                }
                catch (Exception)
                {
                    
                }
                // Cancelling stops the web view from also loading a page that was already handed
                // to the device.
                e.Cancel = true;
            }
        }
    }
}
