/*
 * Names the app's analytics events as enum members, each tagged with an
 * AnalyticsService.AnalyticsMetric attribute that carries the metric name string for that event.
 * The members cover sign-in and sign-out, data refresh, image capture, activity edits and
 * searches, and a Start and Post pair for each transaction kind.
 */
namespace BraviNor.UI.Core.Services
{
    public enum AnalyticsEvent
    {
        /// <summary>
        /// Only this member has an explicit value; the rest count up from it by one, so SignOut is
        /// 1 and PostCustomerReceiptTransaction is 24, and inserting a member mid-list renumbers
        /// every member after it.
        /// </summary>
        [AnalyticsService.AnalyticsMetric("Capture_Start")]
        CaptureStart = 0,

        [AnalyticsService.AnalyticsMetric("Application_SignOut")]
        SignOut,

        [AnalyticsService.AnalyticsMetric("PinCode_SignIn")]
        PinCodeSignIn,

        [AnalyticsService.AnalyticsMetric("Data_Refresh")] 
        RefreshData,

        [AnalyticsService.AnalyticsMetric("O365_SignIn")]
        O365SignIn,

        [AnalyticsService.AnalyticsMetric("Image_TakePhoto")]
        CaptureImage,

        [AnalyticsService.AnalyticsMetric("Image_FromGallery")]
        SelectGalleryImage,

        [AnalyticsService.AnalyticsMetric("Activity_Edit")]
        EditActivity,

        [AnalyticsService.AnalyticsMetric("Activity_Delete")]
        DeleteActivity,

        [AnalyticsService.AnalyticsMetric("Activity_Search")]
        SearchActivities,

        [AnalyticsService.AnalyticsMetric("Activity_Filter")]
        FilterActivities,

        /// <summary>
        /// Each transaction kind from here down has a Start member followed by its Post member,
        /// with metric names sharing a prefix and ending in _Start or _Post.
        /// </summary>
        [AnalyticsService.AnalyticsMetric("ImageOnly_Start")]
        StartImageOnlyTransaction,

        [AnalyticsService.AnalyticsMetric("ImageOnly_Post")]
        PostImageOnlyTransaction,

        [AnalyticsService.AnalyticsMetric("Expense_Start")] 
        StartExpenseTransaction,

        [AnalyticsService.AnalyticsMetric("Expense_Post")]
        PostExpenseTransaction,

        [AnalyticsService.AnalyticsMetric("SupplierInvoice_Start")]
        StartSupplierInvoiceTransaction,

        [AnalyticsService.AnalyticsMetric("SupplierInvoice_Post")]
        PostSupplierInvoiceTransaction,

        [AnalyticsService.AnalyticsMetric("SupplierPayment_Start")]
        StartSupplierPaymentTransaction,

        [AnalyticsService.AnalyticsMetric("SupplierPayment_Post")]
        PostSupplierPaymentTransaction,

        [AnalyticsService.AnalyticsMetric("Income_Start")]
        StartIncomeTransaction,

        [AnalyticsService.AnalyticsMetric("Income_Post")]
        PostIncomeTransaction,

        [AnalyticsService.AnalyticsMetric("CustomerInvoice_Start")]
        StartCustomerInvoiceTransaction,

        [AnalyticsService.AnalyticsMetric("CustomerInvoice_Post")]
        PostCustomerInvoiceTransaction,

        [AnalyticsService.AnalyticsMetric("CustomerReceipt_Start")]
        StartCustomerReceiptTransaction,

        [AnalyticsService.AnalyticsMetric("CustomerReceipt_Post")]
        PostCustomerReceiptTransaction
    }
}
