/*
 * Page built on the soft back button base page that only loads its XAML. A load failure is logged
 * and swallowed, so construction still returns a page.
 */
using System;
using BraviNor.UI.Core.Services;
using BraviNor.UI.Core.Extensions.Controls;
using Xamarin.Forms.Xaml;

namespace BraviNor.UI.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RefreshDataPage : ContentPageSoftBackButton
    {
        public RefreshDataPage() 
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                // Only the exception's message is logged, and the page is still returned even if
                // its layout was only partly built.
                DiagnosticsService.LogMessage(e.Message);
            }
        }
    }
}
