/*
 * Code-behind for a camera page that loads its XAML, hides the navigation bar and passes platform
 * parameters through to its view model.
 */
using BraviNor.UI.Core.Extensions.Controls;
using BraviNor.UI.Core.ViewModels;
using System;
using Xamarin.Forms;
namespace BraviNor.UI.Core.Views
{
    public partial class CameraPage : ContentPage
    {
        /// <summary>
        /// This property is write-only. BindingContext must already be a CameraPageViewModel,
        /// because the cast gives null otherwise.
        /// </summary>
        public BraviNor.UI.Core.Interfaces.IPlatformParameters PlatformParameters
        {
            set
            {
                (BindingContext as CameraPageViewModel).PlatformParameters = value;
            }
        }

        public CameraPage()
        {
            try
            {
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception) { }
        }
    }
}
