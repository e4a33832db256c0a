/*
 * Runs the capture screen. On each arrival it reads the camera and flash state from the platform
 * camera handler, and if the camera is unavailable it shows a localized alert whose accept button
 * opens this app's settings. A photo comes from CaptureCommand (camera) or GalleryCommand (image
 * library). On both paths the stream is copied into a byte array with ReadFully, an analytics
 * event is logged, and GoToConfirmation passes the stream and bytes to CameraConfirmationPage.
 * Work that navigates is wrapped in the base class's EnsureNavigationActionIsInvokedOnlyOnce. The
 * hardware back button is handed to SuspendApplication.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using BraviNor.Localization.Interfaces;
using BraviNor.Model.Language;
using BraviNor.UI.Core.Constants;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.Services;
using static BraviNor.UI.Core.Views.MasterDetail;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace BraviNor.UI.Core.ViewModels
{
    public class CameraPageViewModel : ViewModelBase, IHardwareBackOverrideHandler
    {
        /// <summary>
        /// URI that OpenDeviceSettings passes to Device.OpenUri to open this app's settings screen.
        /// </summary>
        private const string APP_SETTINGS = "app-settings:";

        private readonly IPageDialogService _pageDialogService;
        private readonly ITranslationService _translationService;
        private readonly ICameraHandler _cameraHandler;
        private readonly IImageLibraryHandler _libraryHandler;
        
        private Stream _imageStream;
        private bool _cameraEnabled;
        private bool _flashEnabled;
        private ICommand _menuCommand;
        private ICommand _captureCommand;
        private ICommand _flashCommand;
        private ICommand _galleryCommand;

        public Stream ImageStream
        {
            get { return _imageStream; }
            set { SetProperty(ref _imageStream, value); }
        }

        public CameraPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
            : base(navigationService)
        {
            _pageDialogService = pageDialogService;
            _translationService = DependencyService.Get<ITranslationService>();
            _cameraHandler = DependencyService.Get<ICameraHandler>();
            _libraryHandler = DependencyService.Get<IImageLibraryHandler>();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Both values are read again on every arrival, so changes made in the device settings
            // show up when the page is shown again.
            FlashEnabled = _cameraHandler.FlashEnabled();
            CameraEnabled = _cameraHandler.IsEnabled();

            if (!CameraEnabled)
            {
                EnsureNavigationActionIsInvokedOnlyOnce(async () =>
                {
                    // DisplayAlertAsync returns true for the accept button (the settings text) and
                    // false for cancel. Only true opens the settings.
                    var settingsRequired =
                        await _pageDialogService.DisplayAlertAsync(_translationService.ToCurrentLanguage(TranslationKey.NoCameraAccessTitle),
                            _translationService.ToCurrentLanguage(TranslationKey.NoCameraAccessMessage),
                            _translationService.ToCurrentLanguage(TranslationKey.NoCameraAccessSettings),
                            _translationService.ToCurrentLanguage(TranslationKey.NoCameraAccessCancel));

                    if (settingsRequired)
                    {
                        OpenDeviceSettings();
                    }
                });
            }
        }

        public IPlatformParameters PlatformParameters { get; set; }

        public bool CameraEnabled
        {
            get { return _cameraEnabled; }
            set { SetProperty(ref _cameraEnabled, value); }
        }

        public bool FlashEnabled
        {
            get { return _flashEnabled; }
            set { SetProperty(ref _flashEnabled, value); }
        }

        /// <summary>
        /// A Xamarin.Forms Command rather than a DelegateCommand. ThisPage comes from the
        /// statically imported MasterDetail type, and setting IsPresented opens its side menu.
        /// </summary>
        public ICommand MenuCommand => _menuCommand ?? (_menuCommand = new Command(() =>
        {
            ThisPage.IsPresented = true;
        }));

        public ICommand CaptureCommand => _captureCommand ?? (_captureCommand = new DelegateCommand(() =>
        {
            EnsureNavigationActionIsInvokedOnlyOnce(async () =>
            {
                // When CapturePhoto returns null, nothing is logged and no navigation happens.
                ImageStream = await _cameraHandler.CapturePhoto();

                if (ImageStream != null)
                {
                    // ReadFully reads the stream to its end, so the stream handed on to the
                    // confirmation page is left at that position.
                    var imageArray = ReadFully(ImageStream);
                    AnalyticsService.LogEvent(AnalyticsEvent.CaptureImage);
                    await GoToConfirmation(ImageStream, imageArray);
                }
            });
        }));

        public ICommand FlashCommand => _flashCommand ?? (_flashCommand = new DelegateCommand(() =>
        {
            // After the toggle, the state is read back from the handler rather than flipped
            // locally, so FlashEnabled matches what the handler reports.
            _cameraHandler.ToggleFlash();
            FlashEnabled = _cameraHandler.FlashEnabled();
        }));

        public ICommand GalleryCommand => _galleryCommand ?? (_galleryCommand = new DelegateCommand(() =>
        {
            EnsureNavigationActionIsInvokedOnlyOnce(async () =>
            {
                try
                {
                    // A cancelled pick arrives as OperationCanceledException and is ignored. Any
                    // other failure is logged through DiagnosticsService and the page stays where
                    // it is.
                    var selectedImageStream = await _libraryHandler.SelectImageAsync();

                    if (selectedImageStream != null)
                    {
                        var imageArray = ReadFully(selectedImageStream);

                        AnalyticsService.LogEvent(AnalyticsEvent.SelectGalleryImage);

                        await GoToConfirmation(selectedImageStream, imageArray);
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    DiagnosticsService.LogMessage($"Failed to retrieve image from gallery : {ex}");
                }
            });
        }));

        /// <summary>
        /// Copies from the stream's current position to its end into a MemoryStream, in reads of up
        /// to 16,384 bytes, and stops when Read returns 0. A 40,000-byte image arrives as 16,384 +
        /// 16,384 + 7,232. A stream that is already drained gives an empty array.
        /// </summary>
        public static byte[] ReadFully(Stream stream)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        private async Task GoToConfirmation(Stream stream, byte[] imageArray)
        {
            // Both callers already skip null streams. This check keeps the method from navigating
            // without an image.
            if (stream != null)
            {
                var parameters = new NavigationParameters
                {
                    {NavigationParametersConstants.Keys.ImageStream, stream},
                    {NavigationParametersConstants.Keys.ImageByteArray, imageArray}
                };

                // CameraConfirmationPage loads only when both keys are present.
                await _navigationService.NavigateAsync("CameraConfirmationPage", parameters);
            }
        }

        public bool OnHardwareBackPressed()
        {
            return SuspendApplication();
        }

        private void OpenDeviceSettings()
        {
            // Posted to the main thread because it is called from inside the async alert callback.
            Device.BeginInvokeOnMainThread(() => { Device.OpenUri(new Uri(APP_SETTINGS)); });
        }
    }
}
