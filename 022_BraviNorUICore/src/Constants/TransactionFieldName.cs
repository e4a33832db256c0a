/*
 * Field name strings for each transaction capture type, one nested static class per type. Nearly
 * every value comes from nameof, so the string equals the member name: Company is "Company".
 * Renaming a member therefore also changes the string it stands for. Vat is the exception and
 * holds the literal "VAT". The classes differ in which fields they declare, such as DueDate
 * against Date, or whether Nominal, ChequeNo and the payment fields are present, so the set of
 * members lists the fields that apply to each type.
 */
namespace BraviNor.UI.Core.Constants
{
    public static class TransactionFieldName
    {
        /// <summary>
        /// Customer invoice fields. The date field is DueDate, not Date, and the payment fields
        /// Paid, Gross, DatePaid, BankAccount and PayRef are included.
        /// </summary>
        public static class CustomerInvoice
        {
            // Generic Transaction Fields
            public const string Company = nameof(Company);
            public const string Customer = nameof(Customer);
            public const string DueDate = nameof(DueDate);
            public const string Ref = nameof(Ref);
            public const string Nominal = nameof(Nominal);
            public const string Department = nameof(Department);
            public const string Details = nameof(Details);
            public const string Net = nameof(Net);

            // Calculated fields from system
            public const string TaxCode = nameof(TaxCode);
            /// <summary>
            /// Four numbered tax code slots, TaxCodeAdd1 to TaxCodeAdd4, after the main TaxCode.
            /// </summary>
            public const string TaxCodeAdd1 = nameof(TaxCodeAdd1);
            public const string TaxCodeAdd2 = nameof(TaxCodeAdd2);
            public const string TaxCodeAdd3 = nameof(TaxCodeAdd3);
            public const string TaxCodeAdd4 = nameof(TaxCodeAdd4);

            /// <summary>
            /// Its value is the literal "VAT", so it differs in case from the member name "Vat". An
            /// ordinal comparison matches only "VAT".
            /// </summary>
            public const string Vat = "VAT";

            // Sales payment specific fields
            public const string Paid = nameof(Paid);
            /// <summary>
            /// Gross is kept apart from Paid, so the amount paid and the invoice total each have
            /// their own name.
            /// </summary>
            public const string Gross = nameof(Gross);
            public const string DatePaid = nameof(DatePaid);
            public const string BankAccount = nameof(BankAccount);
            public const string PayRef = nameof(PayRef);
            public const string Project = nameof(Project);

            // Specific to SalesInvoice (need to differentiate between pay value and gross)
            public const string Prefix = nameof(Prefix);
        }

        /// <summary>
        /// Customer receipt fields: it uses Date and adds ChequeNo, with no Nominal field.
        /// </summary>
        public static class CustomerReceipt
        {
            // Generic Transaction Fields
            public const string Company = nameof(Company);
            public const string Customer = nameof(Customer);
            public const string Date = nameof(Date);
            public const string Ref = nameof(Ref);
            public const string Department = nameof(Department);
            public const string Details = nameof(Details);
            public const string Net = nameof(Net);

            // Calculated fields from system
            public const string TaxCode = nameof(TaxCode);
            public const string TaxCodeAdd1 = nameof(TaxCodeAdd1);
            public const string TaxCodeAdd2 = nameof(TaxCodeAdd2);
            public const string TaxCodeAdd3 = nameof(TaxCodeAdd3);
            public const string TaxCodeAdd4 = nameof(TaxCodeAdd4);

            public const string Vat = "VAT";

            // Sales payment specific fields
            public const string BankAccount = nameof(BankAccount);
            /// <summary>
            /// ChequeNo appears in CustomerReceipt and Income only, not in Expense or
            /// SupplierPayment.
            /// </summary>
            public const string ChequeNo = nameof(ChequeNo);
            public const string Project = nameof(Project);

            // Specific to Receipt (need to differentiate between cash and bank)
            public const string Prefix = nameof(Prefix);
        }

        /// <summary>
        /// Expense fields: Supplier and BankAccount are among the generic fields, with Nominal and
        /// no ChequeNo.
        /// </summary>
        public static class Expense
        {
            // Generic Transaction Fields
            public const string Company = nameof(Company);
            public const string Supplier = nameof(Supplier);
            public const string BankAccount = nameof(BankAccount);
            public const string Date = nameof(Date);
            public const string Ref = nameof(Ref);
            public const string Nominal = nameof(Nominal);
            public const string Department = nameof(Department);
            public const string Details = nameof(Details);
            public const string Net = nameof(Net);

            // Calculated fields from system
            public const string TaxCode = nameof(TaxCode);
            public const string TaxCodeAdd1 = nameof(TaxCodeAdd1);
            public const string TaxCodeAdd2 = nameof(TaxCodeAdd2);
            public const string TaxCodeAdd3 = nameof(TaxCodeAdd3);
            public const string TaxCodeAdd4 = nameof(TaxCodeAdd4);

            public const string Vat = "VAT";

            // Purchase payment specific fields
            public const string Project = nameof(Project);

            // Specific to Expense (need to differentiate between cash and bank)
            public const string Prefix = nameof(Prefix);
        }

        /// <summary>
        /// Income fields: no customer or supplier, but Nominal, BankAccount and ChequeNo.
        /// </summary>
        public static class Income
        {
            // Generic Transaction Fields
            public const string Company = nameof(Company);
            public const string Date = nameof(Date);
            public const string Ref = nameof(Ref);
            public const string Nominal = nameof(Nominal);
            public const string Department = nameof(Department);
            public const string Details = nameof(Details);
            public const string Net = nameof(Net);

            // Calculated fields from system
            public const string TaxCode = nameof(TaxCode);
            public const string TaxCodeAdd1 = nameof(TaxCodeAdd1);
            public const string TaxCodeAdd2 = nameof(TaxCodeAdd2);
            public const string TaxCodeAdd3 = nameof(TaxCodeAdd3);
            public const string TaxCodeAdd4 = nameof(TaxCodeAdd4);

            /// <summary>
            /// As in every class here, Vat is the uppercase literal "VAT" rather than a nameof
            /// result.
            /// </summary>
            public const string Vat = "VAT";

            // Sales payment specific fields
            public const string BankAccount = nameof(BankAccount);
            public const string ChequeNo = nameof(ChequeNo);
            public const string Project = nameof(Project);

            // Specific to Income (need to differentiate between cash and bank)
            public const string Prefix = nameof(Prefix);
        }

        /// <summary>
        /// Supplier-side counterpart of CustomerInvoice, with Supplier in place of Customer and the
        /// same DueDate and payment fields.
        /// </summary>
        public static class SupplierInvoice
        {
            // Generic Transaction Fields
            public const string Company = nameof(Company);
            public const string Supplier = nameof(Supplier);
            public const string DueDate = nameof(DueDate);
            public const string Ref = nameof(Ref);
            public const string Nominal = nameof(Nominal);
            public const string Department = nameof(Department);
            public const string Details = nameof(Details);
            public const string Net = nameof(Net);

            // Calculated fields from system
            public const string TaxCode = nameof(TaxCode);
            public const string TaxCodeAdd1 = nameof(TaxCodeAdd1);
            public const string TaxCodeAdd2 = nameof(TaxCodeAdd2);
            public const string TaxCodeAdd3 = nameof(TaxCodeAdd3);
            public const string TaxCodeAdd4 = nameof(TaxCodeAdd4);

            public const string Vat = "VAT";

            // Purchase payment specific fields
            public const string Paid = nameof(Paid);
            public const string Gross = nameof(Gross);
            public const string DatePaid = nameof(DatePaid);
            public const string BankAccount = nameof(BankAccount);
            public const string PayRef = nameof(PayRef);
            public const string Project = nameof(Project);

            // Specific to PurchaseInvoice (need to differentiate between pay value and gross)
            public const string Prefix = nameof(Prefix);
        }

        /// <summary>
        /// Supplier payment fields: it uses Date and BankAccount, with no Nominal and no ChequeNo.
        /// </summary>
        public static class SupplierPayment
        {
            // Generic Transaction Fields
            public const string Company = nameof(Company);
            public const string Supplier = nameof(Supplier);
            public const string Date = nameof(Date);
            public const string Ref = nameof(Ref);
            public const string Department = nameof(Department);
            public const string Details = nameof(Details);
            public const string Net = nameof(Net);

            // Calculated fields from system
            public const string TaxCode = nameof(TaxCode);
            public const string TaxCodeAdd1 = nameof(TaxCodeAdd1);
            public const string TaxCodeAdd2 = nameof(TaxCodeAdd2);
            public const string TaxCodeAdd3 = nameof(TaxCodeAdd3);
            public const string TaxCodeAdd4 = nameof(TaxCodeAdd4);

            public const string Vat = "VAT";

            // Purchase payment specific fields
            public const string BankAccount = nameof(BankAccount);
            public const string Project = nameof(Project);

            // Specific to PurchasePayment (need to differentiate between cash and bank)
            public const string Prefix = nameof(Prefix);
        }
    }
}
