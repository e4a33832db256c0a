/*
 * Runs a four-digit passcode page in three phases. When no passcode hash is stored, the user
 * creates a code and then confirms it, and the hash of the confirmed code is saved. When a hash is
 * stored, the user enters the code and its hash is compared with the stored one. The hash covers
 * the code plus the stored email address, salted with the repository's salt. Wrong entries raise a
 * stored attempt count, and reaching `MAX_ATTEMPTS` runs `ForgetCommand`, which clears the hash,
 * signs out and resets to the sign-in page. A correct or newly saved code leads to company
 * selection.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using BraviNor.DataAccess;
using BraviNor.DataAccess.Exceptions;
using BraviNor.DataAccess.Interfaces;
using BraviNor.Localization.Interfaces;
using BraviNor.Model.Language;
using BraviNor.UI.Core.Constants;
using BraviNor.UI.Core.Helpers;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.Models;
using BraviNor.UI.Core.Services;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static BraviNor.UI.Core.Helpers.CompanyHelper;

namespace BraviNor.UI.Core.ViewModels
{
    public class PasscodePageViewModel : ViewModelBase, IHardwareBackOverrideHandler
    {
        /// <summary>
        /// Starts at `create`, the enum's zero value; `OnNavigatedTo` changes it only when a stored
        /// hash exists.
        /// </summary>
        private Phase _phase; // which phase of PINcode processing we are currently in

        private string _expectedText = string.Empty; // expected user input if in Phase.confirm, else empty

        private string _expectedPasscodeHash = string.Empty; // expected value when processing a passcode

        private readonly IPageDialogService _pageDialogService;

        private readonly ITranslationService _translationService;

        private readonly ISecureDataRepository _secureDataRepo;

        private readonly ISecurityHandler _crypto;

        private readonly IAuthenticationHandler _authenticationHandler;

        /// <summary>
        /// Compared with the stored attempt count after each wrong entry in the entry phase.
        /// </summary>
        public static readonly int MAX_ATTEMPTS = 5;

        private string _inputText = string.Empty;

        public string InputText
        {
            get
            {
                return _inputText;
            }
            set
            {
                SetProperty(ref _inputText, value);
            }
        }

        private string _operationText;

        public string OperationText
        {
            get
            {
                return _operationText;
            }
            set
            {
                SetProperty(ref _operationText, value);
            }
        }

        private ICommand _addCharCommand;

        public ICommand AddCharCommand
        {
            // When nothing has been assigned, each read builds a command that passes the pressed
            // key to `AddCharAsync`.
            get => _addCharCommand ?? new Command<string>(
                    async (string key) => await AddCharAsync(key)
                    );
            set => SetProperty(ref _addCharCommand, value);
        }

        private ICommand _deleteCharCommand;

        public ICommand DeleteCharCommand
        {
            // The key argument is ignored; the command always removes the last digit.
            get => _deleteCharCommand ?? new Command<string>(
                    (string key) => DeleteChar(key)
                    );
            set => SetProperty(ref _deleteCharCommand, value);
        }

        private ICommand _forgetCommand;

        public ICommand ForgetCommand
        {
            // Deletes the stored hash only when one was loaded, then signs out and removes
            // `LastSelectedCompany`. The properties are saved before navigating, and the
            // navigation resets the stack to the sign-in page.
            get => _forgetCommand ?? new DelegateCommand(async () =>
                {
                    // force over-write of passcode at next run
                    if (!string.IsNullOrWhiteSpace(_expectedPasscodeHash))
                    {
                        _secureDataRepo.DeleteValue(SecureDataKey.passcodehash);
                    }

                    // sign out of Active Directory
                    _authenticationHandler.ADALSignOut();

                    // force selection of last selecte company
                    Application.Current.Properties.Remove("LastSelectedCompany");
                    await Xamarin.Forms.Application.Current.SavePropertiesAsync();

                    // reset navigation stack back to SignIn page
                    await _navigationService.NavigateAsync("http://myapp.example/SignInPage?reset=true", null, true);
                }
            );
            set => SetProperty(ref _forgetCommand, value);
        }

        public PasscodePageViewModel(INavigationService navigationService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _pageDialogService = pageDialogService;
            _translationService = Xamarin.Forms.DependencyService.Get<ITranslationService>();
            _secureDataRepo = DependencyService.Get<ISecureDataRepository>();
            _crypto = DependencyService.Get<ISecurityHandler>();
            _authenticationHandler = DependencyService.Get<IAuthenticationHandler>();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Re-read on every arrival, so a hash changed or deleted elsewhere takes effect.
            _expectedPasscodeHash = _secureDataRepo.RetrieveValue(SecureDataKey.passcodehash); // reset in case user changed it in settings

            // A non-empty hash switches to `entry`. Otherwise `_phase` keeps its value, which for
            // a new instance is `create`.
            if (!string.IsNullOrEmpty(_expectedPasscodeHash))
            {
                // expect existing passcode
                _phase = Phase.entry;
                OperationText = _translationService.ToCurrentLanguage(TranslationKey.Enter4DigitPasscode);
            }
            else
            {
                // first time heere; need to create new passcode
                OperationText = _translationService.ToCurrentLanguage(TranslationKey.Set4DigitPasscode);
            }
        }

        public bool OnHardwareBackPressed()
        {
            // In the entry phase, back suspends the app. During create or confirm, it runs the
            // forget flow and reports the press as handled.
            if (_phase == Phase.entry)
            {
                return SuspendApplication();
            }

            ForgetCommand.Execute(null);
            return true;
        }

        private enum Phase
        {
            create,
            confirm,
            entry
        }

        private void DeleteChar(string key)
        {
            // Removes the last digit; empty input stays empty.
            InputText = _inputText.Length > 0 ? _inputText.Substring(0, _inputText.Length - 1) : _inputText;
        }

        private async Task AddCharAsync(string key)
        {
            // Example: `"12"` plus `"3"` gives `"123"`, which is shown and returned. `"1234"` plus
            // `"5"` exceeds four digits, so `attempt` falls back to `"1234"`, and that code is
            // evaluated again.
            var attempt = _inputText + key;

            attempt = attempt.Length <= 4 ? attempt : _inputText; // only accept numbers up to passcode length

            if (attempt.Length < 4)
            {
                InputText = attempt;
                return;
            }

            switch (_phase)
            {
                case Phase.create:

                    // The first code is kept in memory only, as plain text, until the confirm step
                    // compares against it.
                    _expectedText = attempt;
                    InputText = string.Empty;
                    _phase = Phase.confirm;
                    OperationText =_translationService.ToCurrentLanguage(TranslationKey.Confirm4DigitPasscode);
                    break;

                case Phase.confirm:

                    // On a mismatch, the alert is awaited, then the first code is dropped and the
                    // user starts over at `create`.
                    if (attempt != _expectedText) // anomaly; try again
                    {
                        await _pageDialogService.DisplayAlertAsync(_translationService.ToCurrentLanguage(TranslationKey.Error),_translationService.ToCurrentLanguage(TranslationKey.PasscodesDoNotMatchError),_translationService.ToCurrentLanguage(TranslationKey.OK));
                        _expectedText = string.Empty;
                        InputText = string.Empty;
                        _phase = Phase.create;
                        OperationText = _translationService.ToCurrentLanguage(TranslationKey.Set4DigitPasscode);
                    }
                    else
                    {
                        // Only the hash is stored. `InputText` keeps the digits until
                        // `NavigateToCompanySelectionScreen` clears it.
                        var hash = GeneratePasscodeHash(attempt);
                        _secureDataRepo.UpsertValue(SecureDataKey.passcodehash, hash);
                        InputText = attempt;
                        NavigateToCompanySelectionScreen();
                    }
                    break;

                default: // entry

                    InputText = attempt;

                    if (GeneratePasscodeHash(attempt) == _expectedPasscodeHash)
                    {
                        // A correct code resets the stored count to zero.
                        _secureDataRepo.SetPasscodeAttemptCount(0);
                        NavigateToCompanySelectionScreen();
                    }
                    else
                    {
                        // The attempt count is stored, so it carries over between visits to this
                        // page.
                        var currentCount = _secureDataRepo.RetrievePasscodeAttemptCount();
                        // The count is incremented and saved before the comparison. For example, a
                        // stored 4 becomes 5, equals `MAX_ATTEMPTS`, and triggers the lockout
                        // alert and forget flow.
                        currentCount += 1;
                        _secureDataRepo.SetPasscodeAttemptCount(currentCount);
                        if (currentCount == MAX_ATTEMPTS)
                        {
                            await _pageDialogService.DisplayAlertAsync(_translationService.ToCurrentLanguage(TranslationKey.Error),_translationService.ToCurrentLanguage(TranslationKey.MaximumPasscodeAttemptsReachedError), _translationService.ToCurrentLanguage(TranslationKey.OK));
                            // `Execute` starts the asynchronous forget flow without awaiting it.
                            ForgetCommand.Execute(null);
                        }
                        else
                        {
                            await _pageDialogService.DisplayAlertAsync(_translationService.ToCurrentLanguage(TranslationKey.Error),_translationService.ToCurrentLanguage(TranslationKey.IncorrectPasscodeEntered),_translationService.ToCurrentLanguage(TranslationKey.OK));
                            // Clears the digits so the user can try again.
                            InputText = string.Empty;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Throws `ArgumentNullException` when no email address is stored, and that exception
        /// leaves `AddCharAsync`. Because the email is appended to the code before hashing, a
        /// stored hash matches only for the same code, email address and salt.
        /// </summary>
        private string GeneratePasscodeHash(string passcode)
        {
            // retrieve user's email address
            var emailaddress = _secureDataRepo.RetrieveValue(SecureDataKey.emailaddress);

            if (string.IsNullOrWhiteSpace(emailaddress))
            {
                throw new ArgumentNullException(nameof(emailaddress));
            }

            return _crypto.GetHash(passcode + emailaddress, _secureDataRepo.RetrieveSalt());
        }

        private void NavigateToCompanySelectionScreen()
        {
            // Runs on the main thread: logs `PinCodeSignIn`, clears the shown digits, then
            // navigates to company selection.
            Device.BeginInvokeOnMainThread(async () =>
            {
                AnalyticsService.LogEvent(AnalyticsEvent.PinCodeSignIn);

                InputText = string.Empty;

                // next screen may be Activity Page (in case user entered passcode) or CompanySelection (in case Policy page)
                await _navigationService.NavigateAsync(ViewModelUri.CompanySelectPage);

            });
        }
    }
}
