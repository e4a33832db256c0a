/*
 * String identifiers for UI elements, grouped into one static class per screen or form. UI code
 * and anything that searches the UI, such as automated tests, can share one spelling through these
 * classes. Every member is a const, so C# copies its value into each caller when that caller is
 * compiled; after changing a value, rebuild both the code that sets it and the code that looks it
 * up. Several values occur in more than one class, such as "Company", "Delete", "Net" and "VAT". A
 * lookup by value alone cannot tell which class's constant produced it. One class holds CSS
 * selectors for a web sign-in form instead of plain identifiers.
 */
namespace BraviNor.UI.Core.Constants.AutomationId
{
    /// <summary>
    /// Identifiers for the activity filter screen: four status options, an apply button, and a
    /// start date and an end date.
    /// </summary>
    public static class ActivityFilterPage
    {
        public const string FilterAll = "ActivityFilterAll";
        public const string FilterPosted = "ActivityFilterPosted";
        public const string FilterPending = "ActivityFilterPending";
        public const string FilterFailed = "ActivityFilterFailed";

        public const string ApplyFilterButton = "ActivityFilterApply";

        /// <summary>
        /// Each date has two identifiers, one for the date field and one for its picker. The picker
        /// values lack the ActivityFilter prefix that the other values here carry.
        /// </summary>
        public const string ActivityFilterStartDate = "ActivityFilterStartDate";
        public const string StartDatePicker = "StartDatePicker";

        public const string ActivityFilterEndDate = "ActivityFilterEndDate";
        public const string EndDatePicker = "EndDatePicker";
    }

    /// <summary>
    /// Identifiers for the activity screen: header, filter controls, search bar, delete, the list
    /// and the text parts of its entries.
    /// </summary>
    public static class ActivityPage
    {
        public const string ActivityHeader = "Activity";

        public const string FilterButton = "ActivityFilter";
        public const string ActivitySearchBar = "ActivitySearch";
        public const string ActivityFilterDetail = "ActivityFilterDetail";
        public const string ActivityFilterClear = "ActivityFilterClear";
        /// <summary>
        /// The value "Delete" is also Transactions.DeleteButton, so a search by this string alone
        /// can match either.
        /// </summary>
        public const string DeleteButton = "Delete";

        /// <summary>
        /// The member names carry an ActivityList prefix, but the values start only with
        /// "Activity", for example "ActivityCompany".
        /// </summary>
        public const string ActivityListCompany = "ActivityCompany";
        public const string ActivityListTitle = "ActivityTitle";
        public const string ActivityListDescription = "ActivityDescription";
        public const string ActivityListReference = "ActivityReference";
        public const string ActivityListState = "ActivityState";
        public const string ActivityList = "ActivityList";
    }

    /// <summary>
    /// Confirm and reject actions after a photo is taken. RejectButton's value is "CameraDelete",
    /// so searching for "Reject" will not find it.
    /// </summary>
    public static class CameraConfirmationPage
    {
        public const string ConfirmButton = "CameraConfirm";
        public const string RejectButton = "CameraDelete";
    }

    /// <summary>
    /// Camera screen controls. BurgerMenuButton is the one value here without the "Camera" prefix.
    /// </summary>
    public static class CameraPage
    {
        public const string ToggleFlashButton = "CameraFlash";
        public const string ShutterButton = "CameraTakePhoto";
        public const string ToggleGridButton = "CameraGrid";
        public const string BurgerMenuButton = "BurgerMenuButton";
        public const string GalleryButton = "CameraGallery";
    }

    public static class CompanySelectPage
    {
        public const string CompanyName = "CompanyName";
    }

    /// <summary>
    /// These three values are identical to the same-named members of TransactionsPage and
    /// Transactions.
    /// </summary>
    public static class ImageOnlyPage
    {
        public const string BankAccount = "BankAccount";
        public const string Customer = "Customer";
        public const string Supplier = "Supplier";
    }

    public static class MasterDetailPage
    {
        /// <summary>
        /// Signs the user out of the application
        /// </summary>
        public const string SignOutButton = "SignOutButton";
        public const string MenuList = "MenuList";
    }

    /// <summary>
    /// Generic list screen: a search bar, the item list and a clear button, all prefixed
    /// "ListView".
    /// </summary>
    public static class ListViewPage
    {
        public const string SearchBar = "ListViewSearch";
        public const string List = "ListViewItems";
        public const string ClearButton = "ListViewClear";
    }

    /// <summary>
    /// The values here are CSS selectors of the form tag#id, not plain identifiers, so they are
    /// meant for a selector query on a web page.
    /// </summary>
    public static class MicrosoftAuthenticationWebForm
    {
        /// <summary>
        ///     Contains the locator strategy to obtain the element representing the username.
        /// </summary>
        public const string CredentialInputBox = "input#i0116";

        /// <summary>
        /// CredentialNextButton and SignInButton hold the same selector. Which step either one acts
        /// on depends only on what the page shows when it is queried.
        /// </summary>
        public const string CredentialNextButton = "input#idSIButton9";

        public const string PasswordInputBox = "input#i0118";
        public const string SignInButton = "input#idSIButton9";
        public const string BackButton = "input#idBtn_Back";
        public const string CantAccessAccountLink = "a#cantAccessAccount";
        public const string TermsOfUseLink = "a#ftrTerms";
        public const string PrivacyAndCookiesLink = "a#ftrPrivacy";
        /// <summary>
        /// Both error prompts are located as div elements, unlike the input and anchor selectors
        /// above.
        /// </summary>
        public const string InvalidUserPrompt = "div#usernameError";
        public const string PasswordErrorPrompt = "div#passwordError";
    }

    /// <summary>
    /// Keypad identifiers: "passCode" followed by the digit, so the digit 7 maps to "passCode7".
    /// Unlike most values in this document, these start with a lowercase letter.
    /// </summary>
    public static class PasscodePage
    {
        public const string PasscodeButtonOne   = "passCode1";
        public const string PasscodeButtonTwo   = "passCode2";
        public const string PasscodeButtonThree = "passCode3";
        public const string PasscodeButtonFour  = "passCode4";
        public const string PasscodeButtonFive  = "passCode5";
        public const string PasscodeButtonSix   = "passCode6";
        public const string PasscodeButtonSeven = "passCode7";
        public const string PasscodeButtonEight = "passCode8";
        public const string PasscodeButtonNine  = "passCode9";
        public const string PasscodeButtonZero  = "passCode0";
        /// <summary>
        /// The two non-digit keys, forget and delete, share the same "passCode" prefix.
        /// </summary>
        public const string ForgetButton    = "passCodeForget";
        public const string DeleteButton    = "passCodeDelete";
    }

    /// <summary>
    /// Payment form fields, all prefixed "Expense", including a supplier, bank account and cheque
    /// number.
    /// </summary>
    public static class PaymentPage
    {
        public const string ExpenseCompany = "ExpenseCompany";
        public const string ExpenseSupplier = "ExpenseSupplier";
        public const string ExpenseBankAccount = "ExpenseBankAccount";
        public const string ExpenseChequeNo = "ExpenseChequeNo";
        public const string ExpenseDate = "ExpenseDate";
        public const string ExpenseReference = "ExpenseReference";
        public const string ExpensePrefix = "ExpensePrefix";
        public const string ExpenseNominal = "ExpenseNominal";
        public const string ExpenseDepartment = "ExpenseDepartment";
        public const string ExpenseProject = "ExpenseProject";
        public const string ExpenseDetails = "ExpenseDetails";
        public const string ExpenseNet = "ExpenseNet";
        public const string ExpenseTaxCode = "ExpenseTaxCode";
        public const string ExpenseVat = "ExpenseVat";
        /// <summary>
        /// Five numbered tax amount slots, TaxAmt1 to TaxAmt5. The same pattern repeats on the
        /// other transaction forms.
        /// </summary>
        public const string ExpenseTaxAmt1 = "ExpenseTaxAmt1";
        public const string ExpenseTaxAmt2 = "ExpenseTaxAmt2";
        public const string ExpenseTaxAmt3 = "ExpenseTaxAmt3";
        public const string ExpenseTaxAmt4 = "ExpenseTaxAmt4";
        public const string ExpenseTaxAmt5 = "ExpenseTaxAmt5";
    }

    public static class PreReqPage
    {
        public const string OkButton = "OkButton";
    }

    /// <summary>
    /// Every field of PurchaseInvoicePage has the same value here, plus payment fields: pay value,
    /// date paid, bank account, cheque number, pay reference and paid.
    /// </summary>
    public static class PurchaseInvoicePPAPage
    {
        public const string SupplierInvoicePayValue = "SupplierInvoicePayValue";
        public const string SupplierInvoiceDatePaid = "SupplierInvoiceDatePaid";
        public const string SupplierInvoiceBankAccount = "SupplierInvoiceBankAccount";
        public const string SupplierInvoiceChequeNo = "SupplierInvoiceChequeNo";
        public const string SupplierInvoicePayRef = "SupplierInvoicePayRef";
        public const string SupplierInvoiceCompany = "SupplierInvoiceCompany";
        public const string SupplierInvoiceSupplier = "SupplierInvoiceSupplier";
        public const string SupplierInvoiceDate = "SupplierInvoiceDate";
        public const string SupplierInvoiceDueDate = "SupplierInvoiceDueDate";
        public const string SupplierInvoiceReference = "SupplierInvoiceReference";
        public const string SupplierInvoicePrefix = "SupplierInvoicePrefix";
        public const string SupplierInvoiceNominal = "SupplierInvoiceNominal";
        public const string SupplierInvoiceDepartment = "SupplierInvoiceDepartment";
        public const string SupplierInvoiceProject = "SupplierInvoiceProject";
        public const string SupplierInvoiceDetails = "SupplierInvoiceDetails";
        public const string SupplierInvoiceNet = "SupplierInvoiceNet";
        /// <summary>
        /// Net and VAT have no prefix, unlike SupplierInvoiceNet and SupplierInvoiceVat beside
        /// them. They share their values with Transactions and SalesInvoiceSRAPage.
        /// </summary>
        public const string Net = "Net";
        public const string SupplierInvoiceTaxCode = "SupplierInvoiceTaxCode";
        public const string SupplierInvoiceVat = "SupplierInvoiceVat";
        public const string VAT = "VAT";
        public const string SupplierInvoiceTaxAmt1 = "SupplierInvoiceTaxAmt1";
        public const string SupplierInvoiceTaxAmt2 = "SupplierInvoiceTaxAmt2";
        public const string SupplierInvoiceTaxAmt3 = "SupplierInvoiceTaxAmt3";
        public const string SupplierInvoiceTaxAmt4 = "SupplierInvoiceTaxAmt4";
        public const string SupplierInvoiceTaxAmt5 = "SupplierInvoiceTaxAmt5";
        /// <summary>
        /// SupplierInvoicePaid is an ordinary prefixed value, unlike the "AID_Paid" value of
        /// Transactions.Paid.
        /// </summary>
        public const string SupplierInvoicePaid = "SupplierInvoicePaid";
    }

    /// <summary>
    /// Supplier invoice form without the payment fields. Its values are identical to the matching
    /// members of PurchaseInvoicePPAPage.
    /// </summary>
    public static class PurchaseInvoicePage
    {
        public const string SupplierInvoiceCompany = "SupplierInvoiceCompany";
        public const string SupplierInvoiceSupplier = "SupplierInvoiceSupplier";
        public const string SupplierInvoiceDate = "SupplierInvoiceDate";
        public const string SupplierInvoiceDueDate = "SupplierInvoiceDueDate";
        public const string SupplierInvoiceReference = "SupplierInvoiceReference";
        public const string SupplierInvoicePrefix = "SupplierInvoicePrefix";
        public const string SupplierInvoiceNominal = "SupplierInvoiceNominal";
        public const string SupplierInvoiceDepartment = "SupplierInvoiceDepartment";
        public const string SupplierInvoiceProject = "SupplierInvoiceProject";
        public const string SupplierInvoiceDetails = "SupplierInvoiceDetails";
        public const string SupplierInvoiceNet = "SupplierInvoiceNet";
        public const string SupplierInvoiceTaxCode = "SupplierInvoiceTaxCode";
        public const string SupplierInvoiceVat = "SupplierInvoiceVat";
        public const string SupplierInvoiceTaxAmt1 = "SupplierInvoiceTaxAmt1";
        public const string SupplierInvoiceTaxAmt2 = "SupplierInvoiceTaxAmt2";
        public const string SupplierInvoiceTaxAmt3 = "SupplierInvoiceTaxAmt3";
        public const string SupplierInvoiceTaxAmt4 = "SupplierInvoiceTaxAmt4";
        public const string SupplierInvoiceTaxAmt5 = "SupplierInvoiceTaxAmt5";
    }

    /// <summary>
    /// Supplier payment form, prefixed "SupplierPayment". Unlike PaymentPage it has no nominal
    /// field.
    /// </summary>
    public static class PurchasePaymentPage
    {
        public const string SupplierPaymentCompany = "SupplierPaymentCompany";
        public const string SupplierPaymentSupplier = "SupplierPaymentSupplier";
        public const string SupplierPaymentBankAccount = "SupplierPaymentBankAccount";
        public const string SupplierPaymentChequeNo = "SupplierPaymentChequeNo";
        public const string SupplierPaymentDate = "SupplierPaymentDate";
        public const string SupplierPaymentReference = "SupplierPaymentReference";
        public const string SupplierPaymentPrefix = "SupplierPaymentPrefix";
        public const string SupplierPaymentDepartment = "SupplierPaymentDepartment";
        public const string SupplierPaymentProject = "SupplierPaymentProject";
        public const string SupplierPaymentDetails = "SupplierPaymentDetails";
        public const string SupplierPaymentNet = "SupplierPaymentNet";
        public const string SupplierPaymentTaxCode = "SupplierPaymentTaxCode";
        public const string SupplierPaymentVat = "SupplierPaymentVat";
        public const string SupplierPaymentTaxAmt1 = "SupplierPaymentTaxAmt1";
        public const string SupplierPaymentTaxAmt2 = "SupplierPaymentTaxAmt2";
        public const string SupplierPaymentTaxAmt3 = "SupplierPaymentTaxAmt3";
        public const string SupplierPaymentTaxAmt4 = "SupplierPaymentTaxAmt4";
        public const string SupplierPaymentTaxAmt5 = "SupplierPaymentTaxAmt5";
    }

    /// <summary>
    /// Income form, prefixed "Income". It has no customer or supplier field, only company, bank
    /// account and the posting fields.
    /// </summary>
    public static class ReceiptPage
    {
        public const string IncomeCompany = "IncomeCompany";
        public const string IncomeBankAccount = "IncomeBankAccount";
        public const string IncomeChequeNo = "IncomeChequeNo";
        public const string IncomeDate = "IncomeDate";
        public const string IncomeReference = "IncomeReference";
        public const string IncomePrefix = "IncomePrefix";
        public const string IncomeNominal = "IncomeNominal";
        public const string IncomeDepartment = "IncomeDepartment";
        public const string IncomeProject = "IncomeProject";
        public const string IncomeDetails = "IncomeDetails";
        public const string IncomeNet = "IncomeNet";
        public const string IncomeTaxCode = "IncomeTaxCode";
        public const string IncomeVat = "IncomeVat";
        public const string IncomeTaxAmt1 = "IncomeTaxAmt1";
        public const string IncomeTaxAmt2 = "IncomeTaxAmt2";
        public const string IncomeTaxAmt3 = "IncomeTaxAmt3";
        public const string IncomeTaxAmt4 = "IncomeTaxAmt4";
        public const string IncomeTaxAmt5 = "IncomeTaxAmt5";
    }

    /// <summary>
    /// Refresh screen: the button that starts a refresh and the label shown while refreshing.
    /// </summary>
    public static class RefreshDataPage
    {
        public const string RefreshDataButton = "RefreshDataButton";
        public const string RefreshingDataLabel = "RefreshingDataLabel";
    }

    /// <summary>
    /// Customer-side counterpart of PurchaseInvoicePPAPage. It has the same layout, with Customer
    /// in place of Supplier, and the same unprefixed Net and VAT values.
    /// </summary>
    public static class SalesInvoiceSRAPage
    {
        public const string CustomerInvoicePayValue = "CustomerInvoicePayValue";
        public const string CustomerInvoiceDatePaid = "CustomerInvoiceDatePaid";
        public const string CustomerInvoiceBankAccount = "CustomerInvoiceBankAccount";
        public const string CustomerInvoiceChequeNo = "CustomerInvoiceChequeNo";
        public const string CustomerInvoicePayRef = "CustomerInvoicePayRef";
        public const string CustomerInvoiceCompany = "CustomerInvoiceCompany";
        public const string CustomerInvoiceCustomer = "CustomerInvoiceCustomer";
        public const string CustomerInvoiceDate = "CustomerInvoiceDate";
        public const string CustomerInvoiceDueDate = "CustomerInvoiceDueDate";
        public const string CustomerInvoiceReference = "CustomerInvoiceReference";
        public const string CustomerInvoicePrefix = "CustomerInvoicePrefix";
        public const string CustomerInvoiceNominal = "CustomerInvoiceNominal";
        public const string CustomerInvoiceDepartment = "CustomerInvoiceDepartment";
        public const string CustomerInvoiceProject = "CustomerInvoiceProject";
        public const string CustomerInvoiceDetails = "CustomerInvoiceDetails";
        public const string CustomerInvoiceNet = "CustomerInvoiceNet";
        public const string Net = "Net";
        public const string CustomerInvoiceTaxCode = "CustomerInvoiceTaxCode";
        public const string CustomerInvoiceVat = "CustomerInvoiceVat";
        public const string VAT = "VAT";
        public const string CustomerInvoiceTaxAmt1 = "CustomerInvoiceTaxAmt1";
        public const string CustomerInvoiceTaxAmt2 = "CustomerInvoiceTaxAmt2";
        public const string CustomerInvoiceTaxAmt3 = "CustomerInvoiceTaxAmt3";
        public const string CustomerInvoiceTaxAmt4 = "CustomerInvoiceTaxAmt4";
        public const string CustomerInvoiceTaxAmt5 = "CustomerInvoiceTaxAmt5";
        public const string CustomerInvoicePaid = "CustomerInvoicePaid";
    }

    /// <summary>
    /// Customer receipt form, prefixed "CustomerReceipt". Prefix is declared before Reference here,
    /// which has no effect on constants.
    /// </summary>
    public static class SalesReceiptPage
    {
        public const string CustomerReceiptCompany = "CustomerReceiptCompany";
        public const string CustomerReceiptCustomer = "CustomerReceiptCustomer";
        public const string CustomerReceiptBankAccount = "CustomerReceiptBankAccount";
        public const string CustomerReceiptChequeNo = "CustomerReceiptChequeNo";
        public const string CustomerReceiptDate = "CustomerReceiptDate";
        public const string CustomerReceiptPrefix = "CustomerReceiptPrefix";
        public const string CustomerReceiptReference = "CustomerReceiptReference";
        public const string CustomerReceiptDepartment = "CustomerReceiptDepartment";
        public const string CustomerReceiptProject = "CustomerReceiptProject";
        public const string CustomerReceiptDetails = "CustomerReceiptDetails";
        public const string CustomerReceiptNet = "CustomerReceiptNet";
        public const string CustomerReceiptTaxCode = "CustomerReceiptTaxCode";
        public const string CustomerReceiptVat = "CustomerReceiptVat";
        public const string CustomerReceiptTaxAmt1 = "CustomerReceiptTaxAmt1";
        public const string CustomerReceiptTaxAmt2 = "CustomerReceiptTaxAmt2";
        public const string CustomerReceiptTaxAmt3 = "CustomerReceiptTaxAmt3";
        public const string CustomerReceiptTaxAmt4 = "CustomerReceiptTaxAmt4";
        public const string CustomerReceiptTaxAmt5 = "CustomerReceiptTaxAmt5";
    }

    public static class SignInPage
    {
        public const string SignInButton = "SignIn";
        public const string AcceptTermsButton = "AcceptTerms";
    }

    /// <summary>
    /// Generic transaction field identifiers without a page prefix. Company, Customer, Supplier and
    /// BankAccount have the same values as TransactionsPage and ImageOnlyPage.
    /// </summary>
    public static class Transactions
    {
        public const string Company = "Company";
        public const string Customer = "Customer";
        public const string Supplier = "Supplier";
        public const string BankAccount = "BankAccount";

        public const string Date = "Date";

        public const string Ref = "Ref";
        public const string ExRef = "ExRef";
        public const string Nominal = "Nominal";
        public const string Department = "Department";
        public const string Project = "Project";
        public const string CostCode = "CostCode";
        public const string Details = "Details";
        public const string Net = "Net";

        public const string TaxCode = "TaxCode";
        public const string VAT = "VAT";

        /// <summary>
        /// Paid is the only value in this class with the "AID_" prefix. A search for plain "Paid"
        /// will not match it.
        /// </summary>
        public const string Paid = "AID_Paid";

        public const string PaymentBankAccount = "PaymentBankAccount";
        public const string PayRef = "PayRef";
        public const string Gross = "Gross";
        public const string ChequeNo = "ChequeNo";

        /// <summary>
        /// Five numbered tax code and tax amount slots, 1 to 5, declared as matching pairs.
        /// </summary>
        public const string TaxCodeAdd1 = "TaxCodeAdd1";
        public const string TaxCodeAdd2 = "TaxCodeAdd2";
        public const string TaxCodeAdd3 = "TaxCodeAdd3";
        public const string TaxCodeAdd4 = "TaxCodeAdd4";
        public const string TaxCodeAdd5 = "TaxCodeAdd5";

        public const string TaxAmountAdd1 = "TaxAmountAdd1";
        public const string TaxAmountAdd2 = "TaxAmountAdd2";
        public const string TaxAmountAdd3 = "TaxAmountAdd3";
        public const string TaxAmountAdd4 = "TaxAmountAdd4";
        public const string TaxAmountAdd5 = "TaxAmountAdd5";

        /// <summary>
        /// Post, Edit and Delete actions. The value "Delete" is the same as
        /// ActivityPage.DeleteButton.
        /// </summary>
        public const string PostButton = "Post";
        public const string EditButton = "Edit";
        public const string DeleteButton = "Delete";

        /// <summary>
        /// nameof(Prefix) evaluates to "Prefix" at compile time, the same result as writing the
        /// literal.
        /// </summary>
        public const string Prefix = nameof(Prefix);
    }

    /// <summary>
    /// Transaction type selection screen: a toolbar next button, a picker, entity fields and the
    /// two capture options, image only or image with transaction.
    /// </summary>
    public static class TransactionsPage
    {
        public const string ToolbarNextButton = "ToolbarNext";
        public const string TransactionSelectionPicker = "TransactionSelectionPicker";
        public const string TransactionType = "TransactionType";
        public const string Company = "Company";
        public const string BankAccount = "BankAccount";
        public const string Customer = "Customer";
        public const string Supplier = "Supplier";
        public const string ImageAndTransactionButton = "ImageAndTransaction";
        public const string ImageOnlyButton = "ImageOnly";
    }

    /// <summary>
    /// The value "Back" is a plain identifier, unlike the CSS selector in
    /// MicrosoftAuthenticationWebForm.BackButton.
    /// </summary>
    public static class WebPageUnavailable
    {
        public const string BackButton = "Back";
    }
}
