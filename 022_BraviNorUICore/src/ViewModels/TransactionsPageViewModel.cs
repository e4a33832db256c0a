/*
 * Drives the page where the user chooses between posting an image alone and attaching it to a new
 * transaction of a chosen type. The constructor fills a map from each supported type's navigation
 * path to its translated title; the view lists the titles and binds the chosen one into
 * ImageAndTransactionModel. PostCommand returns the base image-only command when ImageOnlySelected
 * is set, and otherwise a next command that finds the path for the chosen title and navigates
 * there with the image bytes. The selection and the mandatory-field flag raise change
 * notifications so the button text, title and command stay current.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using BraviNor.Model.Language;
using BraviNor.Model.Transaction;
using BraviNor.UI.Core.Constants;
using BraviNor.UI.Core.Extensions.Attributes;
using BraviNor.UI.Core.Helpers;
using BraviNor.UI.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace BraviNor.UI.Core.ViewModels
{
    public class TransactionsPageViewModel : ImageOnlyPageViewModel
    {
        #region Model

        /// <summary>
        /// Holds the title picked in the view; it stores the translated title, not the navigation
        /// path.
        /// </summary>
        public class TransactionsPageModel : IInputModel
        {
            [InputModel(isMandatory: true, displayName: "Transaction type")]
            public string TransactionType { get; set; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Keys are navigation paths and values are translated titles. The next command looks up a
        /// key by its value, so two types with the same title would resolve to the first one found.
        /// </summary>
        private IDictionary<string, string> _transactionTypes;
        private bool _imageOnlySelected;
        private bool _isITMandatoryValid;
        private ICommand _typeCommand;
        private ICommand _nextCommand;

        #endregion

        #region Properties

        public IEnumerable<string> TransactionTypes => _transactionTypes.Values;

        public TransactionsPageModel ImageAndTransactionModel { get; set; }

        #endregion

        #region Constructor

        public TransactionsPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService) 
            : base(navigationService, pageDialogService)
        {
            _transactionTypes = new Dictionary<string, string>();
            // Runs in the constructor after the base constructor, so it relies on the transaction
            // and translation services inherited from the base; the service call is waited on
            // synchronously.
            PopulateTransactionTypes();

            ImageAndTransactionModel = new TransactionsPageModel();
        }

        /// <summary>
        /// Returns this instance typed as the base view model, for bindings that expect that type.
        /// </summary>
        public ImageOnlyPageViewModel ImageOnlyViewModel
        {
            get { return this; }
        }

        #endregion

        #region Methods

        private void PopulateTransactionTypes()
        {
            var transactionTypes = _transactionService.GetSupportedTransactionTypesAsync().GetAwaiter().GetResult();

            // Types without a case here, such as image-only, are left out of the list;
            // Dictionary.Add throws if two types produce the same path.
            foreach (var transactionType in transactionTypes)
            {
                switch (transactionType)
                {
                    case TransactionType.CustomerInvoice:
                        _transactionTypes.Add(
                            NavigationHelper.GetNavigationPathForTransaction<CustomerInvoiceTransaction>(),
                            _translationService.ToCurrentLanguage(TranslationKey.CustomerInvoiceTitle));
                        continue;
                    case TransactionType.CustomerReceipt:
                        _transactionTypes.Add(
                            NavigationHelper.GetNavigationPathForTransaction<CustomerReceiptTransaction>(),
                            _translationService.ToCurrentLanguage(TranslationKey.CustomerReceiptTitle));
                        continue;
                    case TransactionType.Expense:
                        _transactionTypes.Add(
                            NavigationHelper.GetNavigationPathForTransaction<ExpenseTransaction>(),
                            _translationService.ToCurrentLanguage(TranslationKey.ExpenseTitle));
                        continue;
                    case TransactionType.Income:
                        _transactionTypes.Add(
                            NavigationHelper.GetNavigationPathForTransaction<IncomeTransaction>(),
                            _translationService.ToCurrentLanguage(TranslationKey.IncomeTitle));
                        continue;
                    case TransactionType.SupplierInvoice:
                        _transactionTypes.Add(
                            NavigationHelper.GetNavigationPathForTransaction<SupplierInvoiceTransaction>(),
                            _translationService.ToCurrentLanguage(TranslationKey.SupplierInvoiceTitle));
                        continue;
                    case TransactionType.SupplierPayment:
                        _transactionTypes.Add(
                            NavigationHelper.GetNavigationPathForTransaction<SupplierPaymentTransaction>(),
                            _translationService.ToCurrentLanguage(TranslationKey.SupplierPaymentTitle));
                        continue;
                }
            }
        }

        protected override string GetTitle()
        {
            // Takes the first party that is set, in the order customer, bank account, supplier;
            // with none set it returns an empty string.
            if (TransactionViewModel.Customer != null)
                return TransactionViewModel.Customer.DisplayValue;
            else if (TransactionViewModel.BankAccount != null)
                return TransactionViewModel.BankAccount.DisplayValue;
            else if (TransactionViewModel.Supplier != null)
                return TransactionViewModel.Supplier.DisplayValue;
            else
                return string.Empty;
        }

        protected override string GetDescription()
        {
            // The description is always the translated image-only title, whatever type is chosen.
            return _translationService.ToCurrentLanguage(TranslationKey.ImageOnlyTitle);
        }

        protected override string GetRef()
        {
            return string.Empty;
        }

        #endregion

        #region Properties

        public bool ImageOnlySelected
        {
            get { return _imageOnlySelected; }
            set
            {
                // Notifications go out only when the value changes; PostCommand is raised so that
                // bindings fetch the command for the new mode.
                if (SetProperty(ref _imageOnlySelected, value))
                {
                    RaisePropertyChanged(nameof(NavigationText));
                    RaisePropertyChanged(nameof(ImageAndTransactionTitle));
                    RaisePropertyChanged(nameof(PostCommand));
                }
            }
        }

        public string NavigationText
            => _imageOnlySelected
            ? _translationService.ToCurrentLanguage(TranslationKey.Post)
            : _translationService.ToCurrentLanguage(TranslationKey.Next);

        public string ImageAndTransactionTitle
            => _imageOnlySelected
            ? _translationService.ToCurrentLanguage(TranslationKey.ImageOnlyTitle)
            : _translationService.ToCurrentLanguage(TranslationKey.ImageandTransactionTitle);

        public bool IsITMandatoryValid
        {
            get => _isITMandatoryValid;
            set
            {
                // CanExecuteChanged is raised on whichever command PostCommand returns now, even
                // when the value did not change; the cast requires that command to derive from
                // DelegateCommandBase.
                SetProperty(ref _isITMandatoryValid, value);
                ((DelegateCommandBase)PostCommand).RaiseCanExecuteChanged();
            }
        }

        public ICommand TypeCommand => _typeCommand ?? (_typeCommand = new DelegateCommand<string>((b) => { }));

        public override ICommand PostCommand
        {
            get
            {
                if (ImageOnlySelected)
                {
                    return base.PostCommand;
                }
                else
                {
                    // Created once and reused; its can-execute check reads IsITMandatoryValid each
                    // time it is queried.
                    return _nextCommand ?? (_nextCommand =
                    new DelegateCommand(
                        async () =>
                        {
                            // FirstOrDefault on the map gives a default pair with a null key when
                            // no title matches, so the empty check below skips navigation.
                            var navigationPath = _transactionTypes
                                                    .FirstOrDefault(arg => { return arg.Value == ImageAndTransactionModel.TransactionType; })
                                                    .Key;

                            if (!string.IsNullOrEmpty(navigationPath))
                            {
                                // The path is also sent under the Page key, alongside the image
                                // bytes.
                                NavigationParameters navParams = new NavigationParameters {
                                    { NavigationParametersConstants.Keys.ImageByteArray, ResolveTask(() => TransactionViewModel.GetImageBytesAsync()) },
                                    { "Page", navigationPath }
                                };

                                await _navigationService.NavigateAsync(navigationPath, navParams);
                            }
                        },
                        () => IsITMandatoryValid
                        )
                    );
                }
            }
        }
        #endregion
    }
}
