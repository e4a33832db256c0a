/*
 * The launcher activity hosting the Xamarin.Forms app. OnCreate swaps the splash theme for the app
 * theme, initialises Forms, marks the window secure and kept on, registers Android implementations
 * with DependencyService, optionally starts Firebase analytics, and loads MainApp after camera and
 * storage permissions are checked. The static Instance gives other code access to the activity
 * once OnCreate has run. Image picking is bridged through SelectImageTaskCompletionSource, which
 * OnActivityResult completes for the SelectImage request code, while other results go to the ADAL
 * continuation helper. Back presses first go through the master-detail menu and the current
 * navigation state before default handling.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Firebase.Analytics;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Plugin.CurrentActivity;
using BraviNor.Core;
using BraviNor.Core.Interfaces;
using BraviNor.Droid.Camera;
using BraviNor.Droid.Handlers;
using BraviNor.Droid.Security;
using BraviNor.Localization;
using BraviNor.Localization.Interfaces;
using BraviNor.UI.Core;
using BraviNor.UI.Core.Authentication;
using BraviNor.UI.Core.Handlers;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.Services;
using BraviNor.UI.Core.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Permissions = Xamarin.Essentials.Permissions;

namespace BraviNor.Droid
{
    [Activity(Label = "Capture", Icon = "@drawable/icon", Theme = "@style/Theme.Splash", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class MainActivity : FormsAppCompatActivity
    {

        /// <summary>
        /// Assigned in OnCreate and refers to the most recently created activity.
        /// </summary>
        private static MainActivity _instance;
        /// <summary>
        /// Throws ApplicationException instead of returning null, so any use before OnCreate fails
        /// immediately.
        /// </summary>
        public static MainActivity Instance
        {
            get
            {
                if (_instance == null)
                {
                    throw new ApplicationException("Instance not initialized!");
                }
                return _instance;
            }
        }

        /// <summary>
        /// Must be assigned before a SelectImage result arrives, because OnActivityResult calls
        /// SetResult on it without checking for null. SetResult throws if the source is already
        /// completed, so each picker request needs a new source.
        /// </summary>
        public TaskCompletionSource<Stream> SelectImageTaskCompletionSource { get; set; }

        /// <summary>
        /// Wraps the unobserved exception, which becomes a null inner exception if the args are
        /// null, logs the wrapper and then throws it from the handler.
        /// </summary>
        private static void GlobalExceptionHandler(object sender, UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            Exception exception = new Exception("An unhandled exception occurred", unobservedTaskExceptionEventArgs?.Exception);
            DiagnosticsService.LogException(exception);
            throw exception;
        }

        /// <summary>
        /// Hands the result to Xamarin.Essentials first so the awaited Permissions.RequestAsync
        /// calls in CheckPermissions can complete.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnCreate(Bundle bundle)
        {
            TaskScheduler.UnobservedTaskException += GlobalExceptionHandler;

            // Set before the rest of initialisation so Instance works during it.
            _instance = this;
            // Replaces the splash theme from the Activity attribute; it has to run before
            // base.OnCreate sets up the window.
            SetTheme(Resource.Style.AppTheme);
            // The tab bar and toolbar layouts have to be assigned before base.OnCreate, which
            // reads them.
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            // Forms must be initialised before the DependencyService registrations and
            // LoadApplication.
            Xamarin.Forms.Forms.Init(this, bundle);
            // The value and the mask are the same, so only the Secure and KeepScreenOn bits are
            // turned on and other flags stay as they are.
            Window.SetFlags(WindowManagerFlags.Secure | WindowManagerFlags.KeepScreenOn, WindowManagerFlags.Secure | WindowManagerFlags.KeepScreenOn);
            Xamarin.Forms.DependencyService.Register<IAuthenticationHandler, AuthenticationHandler>();
            Xamarin.Forms.DependencyService.Register<IApplicationStyleHandler, ApplicationStyleHandler>();
            Xamarin.Forms.DependencyService.Register<ICameraHandler, CameraHandler>();
            Xamarin.Forms.DependencyService.Register<IImageLibraryHandler, ImageLibraryHandler>();
            Xamarin.Forms.DependencyService.Register<IApplicationPropertyHandler, ApplicationPropertyHandler>();
            Xamarin.Forms.DependencyService.Register<IPlatformCookieStore, PlatformCookieStoreHandler>();
            Xamarin.Forms.DependencyService.Register<IAlert, Alert>();
            Xamarin.Forms.DependencyService.Register<INavigationStateService, NavigationStateService>();
            Xamarin.Forms.DependencyService.Register<ISecurityHandler, SecurityHandler>();
            Xamarin.Forms.DependencyService.Register<ITranslationService, TranslationService>();
            Xamarin.Forms.DependencyService.Register<ITransactionService, TransactionService>();
            Xamarin.Forms.DependencyService.Register<IClearCookies, ClearCookies>();
            // The analytics handler is registered and Firebase is started only when this flag is
            // true.
            if (MainApp.EnableCaptureAnalytics)
            {
                Xamarin.Forms.DependencyService.Register<IAnalyticsHandler, AnalyticsHandler>();
                InitialiseFirebase();
            }
            Window.SetStatusBarColor(new global::Android.Graphics.Color(56, 61, 74));
            // Essentials must be initialised before CheckPermissions calls its Permissions API.
            Xamarin.Essentials.Platform.Init(this, bundle);

            // The task is not awaited, so OnCreate returns while the permission dialogs are
            // showing, and MainApp loads later from this callback.
            CheckPermissions(() =>
            {
                LoadApplication(new MainApp(null));
                return;
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Checks camera, storage write and storage read in that order and requests each one only
        /// if it is not yet granted. If any permission ends up not granted, the activity task is
        /// finished, and the callback is still invoked after that. For example, if camera is
        /// granted and write is denied, FinishAffinity runs and then LoadApplication runs. Any Java
        /// or .NET exception is swallowed, and in that case the callback does not run.
        /// </summary>
        private async Task CheckPermissions(Action onPermissionGrantedCallback)
        {
            try
            {
                PermissionStatus cameraPermissionStatus = await Permissions.CheckStatusAsync<Permissions.Camera>();
                if (cameraPermissionStatus != PermissionStatus.Granted)
                {
                    cameraPermissionStatus = await Permissions.RequestAsync<Permissions.Camera>();
                }

                PermissionStatus storageWritePermissionStatus = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                if (storageWritePermissionStatus != PermissionStatus.Granted)
                {
                    storageWritePermissionStatus = await Permissions.RequestAsync<Permissions.StorageWrite>();
                }

                PermissionStatus storageReadPermissionStatus = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (storageReadPermissionStatus != PermissionStatus.Granted)
                {
                    storageReadPermissionStatus = await Permissions.RequestAsync<Permissions.StorageRead>();
                }

                if (cameraPermissionStatus != PermissionStatus.Granted || storageWritePermissionStatus != PermissionStatus.Granted || storageReadPermissionStatus != PermissionStatus.Granted)
                {
                    CrossCurrentActivity.Current.Activity.FinishAffinity();
                }

                onPermissionGrantedCallback.Invoke();
            }
            catch (Java.Lang.Exception)
            {
            }
            catch (Exception)
            {
            }
        }

        protected override void OnStart()
        {
            base.OnStart();            
        }

        /// <summary>
        /// A SelectImage request code resolves the pending picker task. Every other code is passed
        /// to the ADAL helper so an interactive sign-in can continue.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent intent)
        {
            base.OnActivityResult(requestCode, resultCode, intent);

            if (requestCode == ActivityRequestCode.SelectImage)
            {
                // A cancelled picker or a missing intent completes the task with null, so the
                // awaiting caller must handle a null stream.
                if ((int)resultCode == (int)Android.App.Result.Ok && intent != null)
                {
                    global::Android.Net.Uri uri = intent.Data;
                    // The stream opened from the content URI passes to whoever awaits the task.
                    Stream stream = ContentResolver.OpenInputStream(uri);
                    SelectImageTaskCompletionSource.SetResult(stream);
                }
                else
                {
                    SelectImageTaskCompletionSource.SetResult(null);
                }
            }
            else
            {
                AuthenticationAgentContinuationHelper.SetAuthenticationAgentContinuationEventArgs(requestCode, resultCode, intent);
            }
        }

        public override void OnBackPressed()
        {
            // Default back handling, such as popping or closing, runs only when the custom
            // behaviour did not consume the press.
            if (!InvokeCustomBackBehaviour())
            {
                base.OnBackPressed();
            }
        }

        /// <summary>
        /// Returns true when the press was consumed. An open master-detail menu is closed first;
        /// otherwise the current navigation state decides, but only if it implements
        /// IHardwareBackOverrideHandler. Exceptions are logged and count as not handled, so the
        /// default back behaviour runs.
        /// </summary>
        private bool InvokeCustomBackBehaviour()
        {
            try
            {               
                // A null page counts as closed.
                if (MasterDetail.ThisPage?.IsPresented ?? false)
                {
                    MasterDetail.ThisPage.IsPresented = false;
                    return true;
                }

                // A missing service, a null state or a state without the interface all give null
                // here, and the method then returns false.
                IHardwareBackOverrideHandler hardwareBackOverriderHandler = DependencyService.Get<INavigationStateService>()?.CurrentState as IHardwareBackOverrideHandler;
                if (hardwareBackOverriderHandler != null)
                {
                    return hardwareBackOverriderHandler.OnHardwareBackPressed();
                }
            }
            catch (Exception ex)
            {
                DiagnosticsService.LogMessage($"{nameof(InvokeCustomBackBehaviour)} Failed : {ex}");
            }
            return false;
        }

        /// <summary>
        /// Send the app to background
        /// </summary>
        public void SuspendApplication()
        {
            // Starting the home screen as a new task moves the app to the background without
            // finishing this activity.
            Intent startMain = new Intent(Intent.ActionMain);
            startMain.AddCategory(Intent.CategoryHome);
            startMain.SetFlags(ActivityFlags.NewTask);
            StartActivity(startMain);
        }

        public void InitialiseFirebase()
        {
            try
            {
                // Failures are logged and swallowed, so the app keeps running without analytics if
                // Firebase cannot start.
                FirebaseAnalytics firebaseAnalytics = FirebaseAnalytics.GetInstance(this);
                AnalyticsHandler.Initialise(firebaseAnalytics);
            }
            catch (Exception ex)
            {
                DiagnosticsService.LogMessage($"Failed to initialise firebase analytics : {ex}");
            }
        }
        /// <summary>
        /// OnActivityResult compares this code with the request code to tell picker results apart
        /// from authentication results, so the picker has to be started with it.
        /// </summary>
        public static class ActivityRequestCode
        {
            public const int SelectImage = 1234;
        }

    }
}
