using Xamarin.Forms;

namespace BraviNor.UI.Core.Interfaces
{
    /// <summary>
    /// Back handling for each screen. The three flags only choose behavior, while the handlers
    /// carry out the action. OnSoftBackButtonPressed returns nothing; OnBackPressed serves both
    /// hardware and software back and returns a bool.
    /// </summary>
    public interface ISoftBackButton
    {
        // This should live within a viewmodel OR inside of a page
        // to be more restrictive, it should live within viewmodel
        void OnSoftBackButtonPressed();

        /// <summary>
        /// Called when back navigation (hardware, software) pressed.
        /// </summary>
        /// <returns><c>true</c>, if back was pressed, <c>false</c> otherwise.</returns>
        bool OnBackPressed();

        // Defaults to false to block (remove) soft navigation button behaviors on a page
        // normally false, set to true when view model is created to set back navigation behavior
        bool NeedOverrideSoftBackButton { get; set; }

        // Defaults to false to where soft back button behaves like a text label not an icon
        // normally false, set to true when view model is created to set back navigation behavior
        bool UsesSoftButtonIcon { get; set; }

        // Defaults to false to where hard back (hardware) button is not intercepted, and page will navigate back (popped)
        // normally false, set to true when view model is created to set back navigation behavior
        bool NeedOverrideHardBackButton { get; set; }
    }
}
