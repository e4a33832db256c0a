/*
 * Drives the side menu. The constructor adds four fixed entries with translated titles and records
 * this object in the static `Instance`. Every navigation merges the server's menu state: visible
 * server entries not yet listed are added, and hidden ones are removed, matched by translated
 * title. Choosing a web-link entry opens its path as an external URI; any other entry navigates
 * inside the master-detail navigation page. The view model also exposes the stored email address,
 * the app version and a sign-out command that clears the stored state before returning to sign-in.
 */
using BraviNor.DataAccess.Interfaces;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.Models;
using System.Collections.Generic;
using BraviNor.Localization.Interfaces;
using BraviNor.Core;
using BraviNor.Model.Language;
using BraviNor.UI.Core.Services;

namespace BraviNor.UI.Core.ViewModels
{
	public class MasterDetailViewModel : ViewModelBase
	{
        private readonly IAuthenticationHandler _authenticationHandler;
        private readonly ISecureDataRepository _secureDataRepo;

		ObservableCollection<IMasterDetailMenuItem> _menuItems = new ObservableCollection<IMasterDetailMenuItem>();
		public ObservableCollection<IMasterDetailMenuItem> MenuItems
		{
			get
			{
				return _menuItems;
			}
			set
			{
				SetProperty(ref _menuItems, value);
			}
		}

        private IMasterDetailMenuItem _selectedItem;
        public IMasterDetailMenuItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // A web link is opened without becoming the selection, so the current page and
                // highlight stay unchanged.
                if (value.WebLink)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Device.OpenUri(new System.Uri(value.Path));
                    });

                    return;
                }

                // Navigation happens only when the selection actually changes, so picking the
                // current item again does nothing.
                if (SetProperty(ref _selectedItem, value))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await _navigationService.NavigateAsync($"http://myapp.com/MasterDetail/SCNavigationPage/{value.Path}");
                    });
                }
            }
        }

		/// <summary>
		/// This is set in the constructor, so it refers to the most recently created menu view
		/// model.
		/// </summary>
		public static MasterDetailViewModel Instance { get; private set; }

        /// <summary>
        /// Returns false when no menu exists yet or it has no camera entry; callers use this to
        /// decide whether to fall back.
        /// </summary>
        public static bool ShowCamera()
        {
            return (Instance != null && Instance.SelectCameraPageMenuItem());
        }

        public bool SelectCameraPageMenuItem()
        {
            // The match is on the literal path "CameraPage", so it finds the camera entry only if
            // its path equals that text.
            var cameraMenuItem = _menuItems?.FirstOrDefault(item => item.Path == "CameraPage");

            if (cameraMenuItem != null)
            {
                SelectedItem = cameraMenuItem;
                return true;
            }

            return false;
        }

        public MasterDetailViewModel(INavigationService navigationService) : base(navigationService)
		{
			Instance = this;

			// The app's own pages head the menu; the server's menu state may hide them or add links.
			var translationService = DependencyService.Get<ITranslationService>();
			// These four entries are added in this order at the top, before any server entries are
			// merged.
			foreach (var (key, path) in new[] { (TranslationKey.mdvmCapture, Constants.MasterDetailPathSuffix.CameraPage), (TranslationKey.mdvmActivity, Constants.MasterDetailPathSuffix.ActivityPage), (TranslationKey.mdvmRefreshData, Constants.MasterDetailPathSuffix.RefreshDataPage), (TranslationKey.mdvmChangeCompany, Constants.MasterDetailPathSuffix.CompanySelectPage) })
			{
				_menuItems.Add(new MasterDetailMenuItem(title: translationService.ToCurrentLanguage(key), path: path, icon: string.Empty, left: true));
			}

            _secureDataRepo = DependencyService.Get<ISecureDataRepository>();
            _authenticationHandler = DependencyService.Get<IAuthenticationHandler>();
		}

		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);

            SetVisibleLinks();

            // A placeholder string is shown when no email address has been stored.
            EmailAddress = _secureDataRepo.RetrieveValue(BraviNor.DataAccess.SecureDataKey.emailaddress) ?? "emailadress";

			if(parameters.ContainsKey("select"))
			{
                // This writes the backing field directly to skip the setter's navigation, so the
                // view only highlights the entry. If no path matches, the current selection is
                // kept.
                _selectedItem = MenuItems.FirstOrDefault(mi => mi.Path == (string)parameters["select"]) ?? SelectedItem;

                RaisePropertyChanged(nameof(SelectedItem));
			}
		}

		private void SetVisibleLinks()
		{
			var translationService = DependencyService.Get<BraviNor.Localization.Interfaces.ITranslationService>();
			var applicationStateService = DependencyService.Get<IApplicationStateService>();
            // The async menu-state call is waited on synchronously, so the merge finishes before
            // `OnNavigatedTo` continues.
            IEnumerable<BraviNor.Model.Schema.RegionalSchema.MenuItem> uiMenuItems = applicationStateService.GetMenuStateAsync().GetAwaiter().GetResult();

            if (uiMenuItems != null && uiMenuItems.Any())
            {
                foreach (var uiMenuItem in uiMenuItems)
				{
                    var translatedMenuItemName = translationService.ToCurrentLanguage(uiMenuItem.Name);

                    // This is true exactly when some entry already has the translated title.
                    // Matching is by title, so a server entry whose name translates to a fixed
                    // entry's title can hide that fixed entry.
                    bool existingMenuItem = MenuItems.Contains(MenuItems.FirstOrDefault(x => x.Title == translatedMenuItemName));
                    bool currentMenuItemStatus = uiMenuItem.Visible; // visible or not visible
                    var currentMenuItemUrl = uiMenuItem.Url;


                    // Visible entries that are already listed, and hidden entries that are absent,
                    // are left alone.
                    if (!existingMenuItem && currentMenuItemStatus)
                    {
                        // localized URL if any
                        var localizedMenuItemUrl = uiMenuItems
													  .FirstOrDefault(x => x.Name == uiMenuItem.Name && string.Equals(x.Locale, translationService.CurrentCulture.Name, System.StringComparison.InvariantCultureIgnoreCase))?.Url;

                        if (!string.IsNullOrWhiteSpace(localizedMenuItemUrl))
                        {
                            currentMenuItemUrl = localizedMenuItemUrl;
                        }

                        // add to the menu
                        MenuItems.Add(new MasterDetailMenuItem(
                            title: translatedMenuItemName,
                            path: currentMenuItemUrl,
                            icon: string.Empty,
                            left: true));
                    }
                    else if (existingMenuItem && !currentMenuItemStatus)
                    {
                        // Remove from the menu
                        MenuItems.Remove(MenuItems.FirstOrDefault(x => x.Title == translatedMenuItemName));
                    }
                }
            }
		}

        /// <summary>
        /// The version is fetched from the platform handler on every read.
        /// </summary>
        public string VersionNumber => DependencyService.Get<IApplicationPropertyHandler>().VersionNumber();

        private ICommand _signOutCommand;
        public ICommand SignOutCommand =>
            _signOutCommand ?? (_signOutCommand = new DelegateCommand<IMasterDetailMenuItem>(async (mi) =>
            {
                // Sign-out order: wipe secure storage, end the ADAL session, forget the last
                // company, persist the properties, and only then reset to the sign-in page.
                AnalyticsService.LogEvent(AnalyticsEvent.SignOut);

                // Clean up existing state
                _secureDataRepo.DeleteAllValues();
                _authenticationHandler.ADALSignOut();
                Application.Current.Properties.Remove("LastSelectedCompany");

                // Persist Data
                await Application.Current.SavePropertiesAsync();

                // Go to Signin page
                await _navigationService.NavigateAsync("http://myapp.com/SignInPage?reset=true");
            }));

        private string _emailAddress;
        public string EmailAddress
        {
            get
            {
                return _emailAddress;
            }
            set
            {
                SetProperty(ref _emailAddress, value);
            }
        }

        protected override bool ShouldInterfaceStateBeTracked() => false;
    }
}
