/*
 * Supplier invoice: a ledger transaction fixed to TransactionType.SupplierInvoice whose resource
 * context is its Supplier. It wraps the bank account and cheque number validators in
 * PaidExclusiveFieldValidator, and on creation it adds a due date of today and IsPaid false to the
 * base default Date.
 */
using Newtonsoft.Json;
using BraviNor.Model.Resource;
using static BraviNor.Model.Resource.VerbResponse;
using BraviNor.Model.Schema;
using BraviNor.Model.Transaction.Validation;
using BraviNor.Model.Transaction.Validation.Validator;
using System;
using System.Collections.Generic;

namespace BraviNor.Model.Transaction
{
    public class SupplierInvoiceTransaction : LedgerTransaction
    {
        #region Construction
        /// <summary>
        /// Creation path; the base chain sets state New, a new Id and a correlation id, then runs
        /// the defaults override below.
        /// </summary>
        public SupplierInvoiceTransaction(Company company, byte[] imageBytes)
            : base(TransactionType.SupplierInvoice, company, imageBytes)
        {
        }

        /// <summary>
        /// Used by Json.NET to rehydrate; the type is fixed here rather than read from the data.
        /// </summary>
        [JsonConstructor]
        public SupplierInvoiceTransaction(string id,
                                  string correlationId,
                                  DateTime created,
                                  TransactionState state,
                                  Company.MicrosoftGroupIdentifier groupIdentifier,
                                  string imageFileName,
                                  DateTime? posted,
                                  IEnumerable<VerbResponseMessage> messages)
            : base(id,
                   correlationId,
                   created,
                   state,
                   TransactionType.SupplierInvoice,
                   groupIdentifier,
                   imageFileName,
                   posted,
                   messages)
        {
        }
        #endregion

        #region LedgerTransaction-specific validator overrides
        /// <summary>
        /// Same ChequeNo string validator as the base, wrapped in PaidExclusiveFieldValidator.
        /// </summary>
        protected override IValidator GetChequeNumberFieldValidator(TransactionSchema captureSchema)
        {
            return new PaidExclusiveFieldValidator(
                   new StringValidator(TransactionFieldName.ChequeNo, captureSchema.GetFieldByName(TransactionFieldName.ChequeNo)));
        }

        protected override IValidator GetBankAccountFieldValidator(TransactionSchema captureSchema)
        {
            return new PaidExclusiveFieldValidator(
                       new ResourceSelectionValidator(TransactionFieldName.BankAccount,
                       captureSchema.GetFieldByName(TransactionFieldName.BankAccount)));
        }
        #endregion

        /// <summary>
        /// Calls the base first so that Date is set; DueDate then equals Date, today's UTC date.
        /// </summary>
        protected override void SetDefaultValuesForInitialCreation()
        {
            base.SetDefaultValuesForInitialCreation();

            DueDate = DateTime.UtcNow.Date;
            IsPaid = false;
        }

        /// <summary>
        /// Null until Supplier is assigned.
        /// </summary>
        public override CodedResourceBase GetResourceContext()
        {
            return Supplier;
        }
    }
}
