/*
 * Code-behind for an activity page built on the soft-back-button content page; its only work is
 * loading its XAML layout.
 */
using BraviNor.UI.Core.Extensions.Controls;
using System;
using Xamarin.Forms;
namespace BraviNor.UI.Core.Views
{
    public partial class ActivityPage : ContentPageSoftBackButton
    {
        public ActivityPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
