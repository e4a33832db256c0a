using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.ViewModels;
using Xamarin.Forms;

namespace BraviNor.UI.Core.Services
{
    /// <summary>
    /// Remembers the view model of the page last navigated to, which the platform's back handling
    /// asks first, and hands suspending the app to the platform.
    /// </summary>
    public class NavigationStateService : INavigationStateService
    {
        public ViewModelBase CurrentState { get; private set; }

        public void RegisterCurrentState(ViewModelBase currentState)
        {
            CurrentState = currentState;
        }

        /// <summary>
        /// Leaves the app to the platform, which decides how it goes to the background; the
        /// registered state is kept for the return.
        /// </summary>
        public void SuspendApplication()
        {
            Application.Current?.Quit();
        }
    }
}
