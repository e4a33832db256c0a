using System;
using System.Diagnostics;
using Xamarin.Forms;

namespace BraviNor.UI.Core.Views
{ /// <summary>
  ///    Class to define Activity Filter page.
  /// </summary>
    public partial class ActivityFilterPage : ContentPage
    {
        #region Constructor
        /// <summary>
        ///    Constructor.
        /// </summary>
        public ActivityFilterPage()
        {
            try
            {
                // Loads the page's XAML layout; named controls declared in it stay null until this
                // call has run.
                InitializeComponent();
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion
    }
}
