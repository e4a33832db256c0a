// Stands in for 019's MainActivity (the Android activity that starts the app): registers the device handlers, loads
// new MainApp(null) (all permissions count as granted here), handles the hardware back button, and gives the pages
// that take them the platform parameters that Android's page renderer gives.
using System;
using BraviNor.Core;
using BraviNor.Core.Interfaces;
using BraviNor.Localization;
using BraviNor.Localization.Interfaces;
using BraviNor.UI.Core;
using BraviNor.UI.Core.Authentication;
using BraviNor.UI.Core.Extensions.Controls;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.Services;
using BraviNor.UI.Core.Views;
using Xamarin.Forms;

namespace AppHost
{
    public static class MainActivity
    {
        /// <summary>
        /// Sets the Forms platform stand-ins, registers what MainActivity registers and loads the app on a new
        /// screen (the settings are expected in place: <see cref="Settings.Apply"/>).
        /// </summary>
        public static Screen Start()
        {
            FormsPlatform.Init();
            DependencyService.Register<IAuthenticationHandler, AuthenticationHandler>();
            DependencyService.Register<IApplicationStyleHandler, ApplicationStyleHandler>();
            DependencyService.Register<ICameraHandler, CameraHandler>();
            DependencyService.Register<IImageLibraryHandler, ImageLibraryHandler>();
            DependencyService.Register<IApplicationPropertyHandler, ApplicationPropertyHandler>();
            DependencyService.Register<IPlatformCookieStore, PlatformCookieStoreHandler>();
            DependencyService.Register<IAlert, Alert>();
            DependencyService.Register<INavigationStateService, NavigationStateService>();
            DependencyService.Register<ISecurityHandler, SecurityHandler>();
            DependencyService.Register<ITranslationService, TranslationService>();
            DependencyService.Register<ITransactionService, TransactionService>();
            DependencyService.Register<IClearCookies, ClearCookies>();
            if (MainApp.EnableCaptureAnalytics)
                DependencyService.Register<IAnalyticsHandler, AnalyticsHandler>();

            var screen = new Screen { HardwareBack = InvokeCustomBackBehaviour };
            screen.Touches.Add(element => element is NavigableEntry entry ? (Action)entry.Select : null);
            screen.PageShown += GivePlatformParameters;
            screen.Load(() => new MainApp(null));
            return screen;
        }

        /// <summary>
        /// True when the press was used, by closing an open menu or by the current navigation state; errors are
        /// logged and count as not used.
        /// </summary>
        private static bool InvokeCustomBackBehaviour()
        {
            try
            {
                if (MasterDetail.ThisPage?.IsPresented ?? false)
                {
                    MasterDetail.ThisPage.IsPresented = false;
                    return true;
                }

                IHardwareBackOverrideHandler hardwareBackOverriderHandler = DependencyService.Get<INavigationStateService>()?.CurrentState as IHardwareBackOverrideHandler;
                if (hardwareBackOverriderHandler != null)
                    return hardwareBackOverriderHandler.OnHardwareBackPressed();
            }
            catch (Exception ex)
            {
                DiagnosticsService.LogMessage($"{nameof(InvokeCustomBackBehaviour)} Failed : {ex}");
            }
            return false;
        }

        private static void GivePlatformParameters(Page page)
        {
            var parameters = new PlatformParameters(new DevicePlatformParameters());
            switch (page)
            {
                case SignInPage signIn:
                    signIn.PlatformParameters = parameters;
                    break;
                case o365SignInPage o365SignIn:
                    o365SignIn.PlatformParameters = parameters;
                    break;
                case CameraPage camera:
                    camera.PlatformParameters = parameters;
                    break;
                case PreReqPage preReq:
                    preReq.PlatformParameters = parameters;
                    break;
            }
        }
    }

    public static partial class Program
    {
        static partial void LoadApplication(ref Screen screen) => screen = MainActivity.Start();
    }
}
