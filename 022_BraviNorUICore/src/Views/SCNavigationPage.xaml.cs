/*
 * Navigation page shell for Prism that loads its XAML. Through INavigationPageOptions it tells
 * Prism to clear its navigation stack whenever navigation happens inside it.
 */
using System;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraviNor.UI.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SCNavigationPage : NavigationPage, INavigationPageOptions
    {
        public SCNavigationPage()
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

        /// <summary>
        /// Because this is always true, navigating within this page replaces the existing stack
        /// instead of pushing on top of it.
        /// </summary>
        public bool ClearNavigationStackOnNavigation => true;
    }
}
