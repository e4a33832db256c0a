/*
 * Shows a photo for the user to accept or reject before it goes on to the transactions page.
 * OnNavigatedTo reads the image stream and byte array from the navigation parameters, builds
 * PreviewImage from the bytes and keeps the bytes in ImageByteArray. ConfirmCommand forwards only
 * the bytes to TransactionsPage, RejectCommand goes back and EditCommand flips EditMode. Loading
 * is skipped when the page is returned to, or when either image key is missing, so the state from
 * the first arrival is kept.
 */
using System.IO;
using System.Windows.Input;
using Prism.Commands;
using BraviNor.DataAccess.Interfaces;
using BraviNor.UI.Core.ExtensionMethods;
using Xamarin.Forms;
using Prism.Navigation;
using BraviNor.UI.Core.Constants;

namespace BraviNor.UI.Core.ViewModels
{
    public class CameraConfirmationPageViewModel : ViewModelBase, INavigationAware
    {
        private readonly ISecureDataRepository _secureDataRepo;

        /// <summary>
        /// Stream from the camera page, held for binding; ConfirmCommand does not pass it on.
        /// </summary>
        private Stream _imageStream;
        private ImageSource _previewImage;
        private byte[] _imageByteArray;
        private bool _editMode;
        private ICommand _rejectCommand;
        private ICommand _confirmCommand;
        private ICommand _editCommand;

        public CameraConfirmationPageViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            _secureDataRepo = DependencyService.Get<ISecureDataRepository>();
        }

        public Stream ImageStream 
        { 
            get { return _imageStream; } 
            set { SetProperty(ref _imageStream, value); }
        }

        public ImageSource PreviewImage
        {
            get { return _previewImage; }
            set { SetProperty(ref _previewImage, value); }
        }

        public byte[] ImageByteArray
        {
            get { return _imageByteArray; }
            set { SetProperty(ref _imageByteArray, value); }
        }

        public bool EditMode
        {
            get { return _editMode; }
            set { SetProperty(ref _editMode, value); }
        }

        /// <summary>
        /// Built on first access and cached in the field, so later reads return the same command
        /// instance.
        /// </summary>
        public ICommand RejectCommand => _rejectCommand ?? (_rejectCommand = new DelegateCommand(() =>
        {
            EnsureNavigationActionIsInvokedOnlyOnce(async () => { await _navigationService.GoBackAsync(); });
        }));

        /// <summary>
        /// Sends only the byte array under the ImageByteArray key, so the next page has to work
        /// from the bytes rather than the stream.
        /// </summary>
        public ICommand ConfirmCommand => _confirmCommand ?? (_confirmCommand = new DelegateCommand(() =>
        {
            try
            {
                EnsureNavigationActionIsInvokedOnlyOnce(async () =>
                {
                    var confirmationParameters = new NavigationParameters
                    {
                        {NavigationParametersConstants.Keys.ImageByteArray, ImageByteArray}
                    };

                    await _navigationService.NavigateAsync("TransactionsPage", confirmationParameters);
                });
            }
            catch
            {
                throw;
            }
        }));

        public ICommand EditCommand => _editCommand ?? (_editCommand = new DelegateCommand(() =>
        {
            EditMode = !EditMode;
        }));

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (!HaveNavigatedBack(parameters))
            {
                ImageStream = parameters[NavigationParametersConstants.Keys.ImageStream] as Stream;

                // The factory makes a new MemoryStream over the same bytes each time the image
                // source asks for data, so the preview can be loaded again without reusing a
                // consumed stream.
                PreviewImage =
                    ImageSource.FromStream(() => new
                            MemoryStream(parameters[NavigationParametersConstants.Keys.ImageByteArray] as byte[]));

                ImageByteArray = parameters[NavigationParametersConstants.Keys.ImageByteArray] as byte[];
            }
        }

        /// <summary>
        /// Counts as a return, and so skips loading, when the extension method reports back
        /// navigation or when either the ImageByteArray or the ImageStream key is absent. A fresh
        /// load therefore needs both keys.
        /// </summary>
        private bool HaveNavigatedBack(INavigationParameters parameters)
        {
            return ExtensionMethods.NavigationParametersExtensionMethods.HaveNavigatedBack(parameters) ||
                   (!parameters.ContainsKey(NavigationParametersConstants.Keys.ImageByteArray) ||
                    !parameters.ContainsKey(NavigationParametersConstants.Keys.ImageStream));
        }
    }
}
