using BraviNor.UI.Core.Interfaces;
using Xamarin.Forms;

namespace BraviNor.UI.Core.Extensions.Controls
{
    /// <summary>
    /// A page whose navigation-bar back button its view model may take over: the platform asks
    /// NeedOverrideSoftBackButton and UsesSoftButtonIcon to draw the button, and calls
    /// OnSoftBackButtonPressed when it is pressed.
    /// </summary>
    public class ContentPageSoftBackButton : ContentPage
    {
        private ISoftBackButton SoftBackButton => BindingContext as ISoftBackButton;

        public bool NeedOverrideSoftBackButton => SoftBackButton?.NeedOverrideSoftBackButton ?? false;

        public bool UsesSoftButtonIcon => SoftBackButton?.UsesSoftButtonIcon ?? false;

        /// <summary>
        /// Hands the press to the view model when it takes the button over; false leaves the
        /// platform's own back navigation to run.
        /// </summary>
        public bool OnSoftBackButtonPressed()
        {
            if (!NeedOverrideSoftBackButton)
            {
                return false;
            }

            SoftBackButton.OnSoftBackButtonPressed();
            return true;
        }
    }
}
