/*
 * Code-behind for a passcode page that only loads its XAML layout. Any exception raised while
 * building it is rethrown to whoever constructs the page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraviNor.UI.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasscodePage : ContentPage
    {
        public PasscodePage()
        {
            try
            {
                InitializeComponent();
            }
            catch(Exception e)
            {
                throw e;
            }
        }        
    }
}
