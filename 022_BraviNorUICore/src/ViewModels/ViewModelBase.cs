using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using BraviNor.Model;
using BraviNor.UI.Core.Constants;
using BraviNor.UI.Core.Helpers;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraviNor.UI.Core.ViewModels
{
    public class ViewModelBase : BindableBase, INavigationAware, ISoftBackButton
    {
        /// <summary>
        /// Window within which a repeated Android navigation action is dropped.
        /// </summary>
        private static readonly TimeSpan _multiClickDelay = TimeSpan.FromSeconds(2);

        private DateTime? _lastNavigatedFrom;

        /// <summary>
        /// The lock is static, so guarded actions in all view models run one at a time. The
        /// timestamp is still kept per instance.
        /// </summary>
        private static readonly object _lockInstance = new object();

        protected readonly INavigationService _navigationService;

        public bool UsesSoftButtonIcon { get; set; } = true;

        protected ViewModelBase(INavigationService navigationService)
        {
            // A null service is rejected here, so later navigation calls need no null check.
            _navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
        }

        /// <summary>
        /// This <see langword="virtual" /> method provides a means to determine whether or not the the
        /// <see cref="OnNavigatedTo(INavigationParameters)" /> automatic navigation state registration should track this view.
        /// </summary>
        /// <returns>
        /// A flag indicating whether the current view that supports auto-tracking of navigation state.
        /// </returns>
        protected virtual bool ShouldInterfaceStateBeTracked()
        {
            return true;
        }

        #region IPageLifecycle methods
        public virtual void OnDisappearing() { }

        public virtual void OnAppearing() { }
        #endregion

        /// <summary>
        /// Notifies the view model that it is navigating from the current view to a new view.
        /// </summary>
        /// <param name="parameters">
        /// Contains data being passed in from the previous view.
        /// </param>
        /// <remarks>
        /// The parameter argument may be <see langword="null" />.
        /// </remarks>
        public virtual void OnNavigatedFrom(INavigationParameters parameters) { }

        /// <summary>
        /// Notifies that view model that it has been been navigated to from the previous view.
        /// </summary>
        /// <param name="parameters">
        /// Contains data being passed in from the previous view.
        /// </param>
        /// <seealso cref="INavigationAware.OnNavigatedTo(INavigationParameters)">INavgationAware.OnNavigatedTo</seealso>
        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
            // Clearing the timestamp on arrival means the first tap on a page is never treated as
            // a repeat.
            _lastNavigatedFrom = null;
            if (ShouldInterfaceStateBeTracked())
            {
                // DependencyService.Get returns null when no implementation is registered. In that
                // case registration is skipped.
                DependencyService.Get<INavigationStateService>()?.RegisterCurrentState(this);
            }

            DiagnosticsService.LogMessage("OnNavigatedTo : " + this.GetType().Name);
        }

        /// <summary>
        /// Notifies the view model that the view is navigating to a new view.
        /// </summary>
        /// <param name="parameters">
        /// Contains data being passed in from the previous view.
        /// </param>
        /// <seealso cref="INavigationAware.OnNavigatingTo(INavigationParameters)">INavgationAware.OnNavigatingTo</seealso>
        public virtual void OnNavigatingTo(INavigationParameters parameters) { }

        /// <summary>
        /// Suspend the current application
        /// </summary>
        /// <returns></returns>
        protected virtual bool SuspendApplication()
        {
            var suspendService = DependencyService.Get<INavigationStateService>();
            suspendService?.SuspendApplication();

            // Always reports true, whether or not a suspend service was found.
            return true;
        }

        /// <summary>
        /// Invokes the navigation service to navigate to camera page.
        /// </summary>
        protected bool NavigateToCameraPage(INavigationService navigationService)
        {
            // This starts the navigation without blocking the caller; the async version always reports true.
            NavigateToCameraPageAsync(navigationService).ContinueWith(
                t => DiagnosticsService.LogMessage("Camera navigation failed - " + t.Exception?.GetBaseException().Message),
                TaskContinuationOptions.OnlyOnFaulted);
            return true;
        }

        /// <summary>
        /// Invokes the navigation service to navigate to camera page.
        /// </summary>
        protected async Task<bool> NavigateToCameraPageAsync(INavigationService navigationService)
        {
            await navigationService.NavigateAsync(ViewModelUri.CameraPage);

            // Always returns true, because the navigation result is not inspected.
            return true;
        }

        public virtual bool OnBackPressed() => false;

        public virtual void OnSoftBackButtonPressed()
        {
        }

        /// <summary>
        /// Ensures the navigation calls don't get invoked more than once for Multi-clicks, only on Android
        /// </summary>
        /// <param name="navigationAction"></param>
        protected virtual void EnsureNavigationActionIsInvokedOnlyOnce(Action navigationAction)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                lock (_lockInstance)
                {
                    // Example: taps at 0 s and 1.5 s run only the first. A tap at exactly 2 s is
                    // also dropped, since the test is <=, while one at 2.5 s runs.
                    if (_lastNavigatedFrom != null && DateTime.Now.Subtract(_lastNavigatedFrom.Value) <= _multiClickDelay)
                    {
                        DiagnosticsService.LogMessage("Multi-click navigation action ignored - " + GetType().Name);
                        return;
                    }

                    navigationAction.Invoke();
                    // The timestamp is taken after the action returns, so the window counts from
                    // its end. If the action throws, the timestamp is not updated and a retry is
                    // allowed at once.
                    _lastNavigatedFrom = DateTime.Now;
                } 
            }
            else
            {
                // Other platforms have no repeat guard.
                navigationAction.Invoke();
            }
        }

        public bool NeedOverrideSoftBackButton { get; set; }
        public bool NeedOverrideHardBackButton { get; set; }
    }
}
