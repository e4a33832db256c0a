/*
 * Backs a prerequisites page whose `AcceptPreReqCommand` navigates to `SignInPage`; the navigation
 * task is started but not awaited.
 */
using Prism.Navigation;
using BraviNor.UI.Core.Interfaces;
using System.Windows.Input;
using Xamarin.Forms;

namespace BraviNor.UI.Core.ViewModels
{
    public class PreReqPageViewModel : ViewModelBase
    {
        public IPlatformParameters PlatformParameters { get; set; }

        public ICommand AcceptPreReqCommand { get; private set; }

        public PreReqPageViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            AcceptPreReqCommand = new Command(AcceptPreReq);
        }

        private void AcceptPreReq()
        {
            _navigationService.NavigateAsync("SignInPage", null, null, false);
        }
    }
}
