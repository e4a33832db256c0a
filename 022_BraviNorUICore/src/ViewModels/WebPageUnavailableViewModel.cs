/*
 * Backs a page whose single OK command navigates to the sign-in page.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BraviNor.UI.Core.ViewModels
{
    public class WebPageUnavailableViewModel : ViewModelBase
    {
        private ICommand _okayCommand;
        public WebPageUnavailableViewModel(INavigationService navigationService) : base(navigationService)
        {

        }

        #region Navigation methods

        /// <summary>
        /// The command is built once; navigation uses the name of the SignInPage member as its path
        /// and turns off the transition animation.
        /// </summary>
        public ICommand OkCommand => _okayCommand ??
        (
            _okayCommand = new Command(async () =>
            {
                await _navigationService.NavigateAsync(
                    nameof(Constants.ViewModelUri.SignInPage), animated: false);
            })
        );

        #endregion
    }
}
