/*
 * Starts the app under Prism: RegisterTypes fills two separate registries, Xamarin.Forms'
 * DependencyService with the app's services and Prism's container with each page and its view
 * model, and then Prism calls OnInitialized, which chooses the first page. Because the services
 * sit in DependencyService, code fetches them with DependencyService.Get, as OnInitialized does,
 * rather than having them injected into constructors. Pages are reached by navigating to their
 * registered names. The start page depends on two stored values: the passcode hash in the secure
 * data repository and the firstLaunch key of Application.Properties.
 */
using BraviNor.Core;
using BraviNor.Core.Interfaces;
using BraviNor.DataAccess;
using BraviNor.DataAccess.Interfaces;
using BraviNor.Localization;
using BraviNor.Localization.Interfaces;
using BraviNor.UI.Core.Authentication;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.Services;
using BraviNor.UI.Core.ViewModels;
using BraviNor.UI.Core.Views;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;

namespace BraviNor.UI.Core
{
    /// <summary>
    /// The application: registers the app's services and pages, then opens the first page. The
    /// platform registers its device handlers with DependencyService before creating it.
    /// </summary>
    public class MainApp : PrismApplication
    {
        /// <summary>
        /// Set by the platform before it creates the application; only then does it register an
        /// analytics handler, so only then are usage events reported.
        /// </summary>
        public static bool EnableCaptureAnalytics { get; set; }

        /// <summary>
        /// Prism keeps the initializer and calls its RegisterTypes during startup, so the
        /// platform's registrations join the container alongside those made here.
        /// </summary>
        public MainApp(IPlatformInitializer initializer) : base(initializer)
        {
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // DependencyService creates each implementation lazily on the first Get and, by
            // default, hands every caller the same instance, so any state these services keep is
            // shared app-wide.
            DependencyService.Register<ISecureDataRepository, SecureDataRepository>();
            DependencyService.Register<ITranslationService, TranslationService>();
            DependencyService.Register<IResourceService, ResourceService>();
            DependencyService.Register<IApplicationStateService, ApplicationStateService>();
            DependencyService.Register<ITransactionService, TransactionService>();
            DependencyService.Register<IAuthenticationHandler, AuthenticationHandler>();
            DependencyService.Register<INavigationStateService, NavigationStateService>();

            // Registered without a name, each page's navigation key is its type name, such as
            // "PasscodePage"; navigating to it creates the page and its view model and binds them.
            containerRegistry.RegisterForNavigation<MasterDetail, MasterDetailViewModel>();
            containerRegistry.RegisterForNavigation<SCNavigationPage, SCNavigationPageViewModel>();
            containerRegistry.RegisterForNavigation<PreReqPage, PreReqPageViewModel>();
            containerRegistry.RegisterForNavigation<SignInPage, SignInPageViewModel>();
            containerRegistry.RegisterForNavigation<o365SignInPage, o365SignInPageViewModel>();
            containerRegistry.RegisterForNavigation<WebPageUnavailable, WebPageUnavailableViewModel>();
            containerRegistry.RegisterForNavigation<PasscodePage, PasscodePageViewModel>();
            containerRegistry.RegisterForNavigation<CompanySelectPage, CompanySelectPageViewModel>();
            containerRegistry.RegisterForNavigation<CameraPage, CameraPageViewModel>();
            containerRegistry.RegisterForNavigation<CameraConfirmationPage, CameraConfirmationPageViewModel>();
            containerRegistry.RegisterForNavigation<ActivityPage, ActivityPageViewModel>();
            containerRegistry.RegisterForNavigation<ActivityFilterPage, ActivityFilterPageViewModel>();
            containerRegistry.RegisterForNavigation<RefreshDataPage, RefreshDataPageViewModel>();
            containerRegistry.RegisterForNavigation<TransactionsPage, TransactionsPageViewModel>();
            containerRegistry.RegisterForNavigation<ListViewPage, ListViewPageViewModel>();
            containerRegistry.RegisterForNavigation<ImageOnlyPage, ImageOnlyPageViewModel>();
            containerRegistry.RegisterForNavigation<PaymentPage, PaymentPageViewModel>();
            containerRegistry.RegisterForNavigation<ReceiptPage, ReceiptPageViewModel>();
            containerRegistry.RegisterForNavigation<SalesReceiptPage, SalesReceiptPageViewModel>();
            containerRegistry.RegisterForNavigation<PurchasePaymentPage, PurchasePaymentPageViewModel>();
            containerRegistry.RegisterForNavigation<SalesInvoiceSRAPage, SalesInvoiceSRAPageViewModel>();
            containerRegistry.RegisterForNavigation<PurchaseInvoicePPAPage, PurchaseInvoicePPAPageViewModel>();
        }

        /// <summary>
        /// With a passcode stored the user is signed in and enters it; otherwise sign-in starts,
        /// after the prerequisites on the first launch (until a sign-in has completed).
        /// </summary>
        protected override async void OnInitialized()
        {
            // Fetched from DependencyService, where RegisterTypes put it, because Prism's
            // container has no registration for it.
            var secureDataRepository = DependencyService.Get<ISecureDataRepository>();

            // A null or empty hash counts as no passcode, and the checks fall through.
            if (!string.IsNullOrEmpty(secureDataRepository.RetrieveValue(SecureDataKey.passcodehash)))
            {
                await NavigationService.NavigateAsync("PasscodePage");
            }
            else if (Properties.ContainsKey("firstLaunch"))
            {
                // Only the key's presence matters; its value is never read here.
                await NavigationService.NavigateAsync("SignInPage");
            }
            else
            {
                // Reached when there is neither a passcode hash nor the firstLaunch key, as with
                // empty Application.Properties.
                await NavigationService.NavigateAsync("PreReqPage");
            }
        }
    }
}
