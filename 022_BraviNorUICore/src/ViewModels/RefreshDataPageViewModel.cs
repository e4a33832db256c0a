/*
 * Re-downloads company resources on demand. The refresh command runs inside the base's once-only
 * navigation guard. It shows a translated downloading message and flag, prepares a capture
 * authentication context, and asks the resource service to refresh. A failure shows a translated
 * error alert, and the indicators are cleared in every case. The hardware back button selects the
 * camera menu entry, and the soft back button opens the side menu.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using BraviNor.Core.Interfaces;
using BraviNor.Localization.Interfaces;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BraviNor.UI.Core.ViewModels
{
    public class RefreshDataPageViewModel : ViewModelBase, IHardwareBackOverrideHandler
    {
        private readonly IPageDialogService _pageDialogService;
        private readonly IResourceService _resourceService;
        private readonly ITranslationService _translationService;

        private string _downloadText = string.Empty;
        public string DownloadText
        {
            get
            {
                return _downloadText;
            }
            set
            {
                SetProperty(ref _downloadText, value);
            }
        }

        private bool _downloading;
        public bool Downloading
        {
            get
            {
                return _downloading;
            }
            set
            {
                SetProperty(ref _downloading, value);
            }
        }

        /// <summary>
        /// The field is protected and the command virtual, so subclasses can supply a different
        /// refresh command.
        /// </summary>
        protected ICommand _refreshCommand;
        public virtual ICommand RefreshCommand =>
            _refreshCommand ?? (_refreshCommand = new DelegateCommand(Refresh));

        public RefreshDataPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _pageDialogService = pageDialogService;
            _resourceService = DependencyService.Get<IResourceService>();
            _translationService = DependencyService.Get<ITranslationService>();

            // Both flags are set for the base view model, which uses them for its own back-button
            // handling.
            NeedOverrideSoftBackButton = true;
            UsesSoftButtonIcon = false;
        }

        private void Refresh()
        {
            EnsureNavigationActionIsInvokedOnlyOnce(async () =>
            {
                AnalyticsService.LogEvent(AnalyticsEvent.RefreshData);

                try
                {
                    DownloadText = _translationService.ToCurrentLanguage(BraviNor.Model.Language.TranslationKey.DownloadingCompanyData);
                    Downloading = true;

                    // A new authentication context is prepared for each refresh and passed to the
                    // resource service.
                    var authenticationContext = await DependencyService.Get<IAuthenticationHandler>().PrepareCaptureAuthenticationContextAsync();
                    await _resourceService.RefreshResourcesAsync(authenticationContext);
                }
                catch (Exception ex)
                {
					// The alert is only queued on the main thread and is not awaited, so the
					// finally block clears the indicators before the alert is dismissed.
					Device.BeginInvokeOnMainThread(async () =>
					{
						await _pageDialogService.DisplayAlertAsync(
							_translationService.ToCurrentLanguage(BraviNor.Model.Language.TranslationKey.Error),
							_translationService.ToCurrentLanguage(BraviNor.Model.Language.TranslationKey.Failed_to_refresh_data),
							_translationService.ToCurrentLanguage(BraviNor.Model.Language.TranslationKey.OK));
					});
				}
				finally
                {
                    DownloadText = string.Empty;
                    Downloading = false;
                }
            });
        }

        /// <summary>
        /// Returns true, meaning handled, only when a menu exists and has a camera entry; otherwise
        /// false leaves the default back behaviour in place.
        /// </summary>
        public bool OnHardwareBackPressed() => MasterDetailViewModel.Instance?.SelectCameraPageMenuItem() == true;

		public override void OnSoftBackButtonPressed()
		{
			base.OnSoftBackButtonPressed();
			// The soft back button opens the master pane instead of navigating back, and does
			// nothing when no master-detail page exists.
			if (Views.MasterDetail.ThisPage != null)
			{
				Views.MasterDetail.ThisPage.IsPresented = true;
			}
		}
	}
}
