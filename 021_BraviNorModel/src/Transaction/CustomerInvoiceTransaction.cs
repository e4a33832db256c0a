/*
 * Customer invoice form of a ledger transaction; both constructors fix the type to
 * CustomerInvoice. The first builds a new transaction from a company and image bytes, and the JSON
 * constructor rebuilds a stored one from its id, state, group, image name, posted time and
 * messages. The cheque number and bank account validators are each wrapped in
 * PaidExclusiveFieldValidator. A newly created invoice defaults to unpaid and due today in UTC,
 * and its resource context is the Customer.
 */
using Newtonsoft.Json;
using BraviNor.Common.Localization;
using static BraviNor.Model.Resource.VerbResponse;
using BraviNor.Model.Transaction.Validation.Validator;
using System;
using System.Collections.Generic;

namespace BraviNor.Model.Transaction
{
  public class CustomerInvoiceTransaction : LedgerTransaction
	{
    public CustomerInvoiceTransaction(Company company, byte[] imageBytes)
			:base(TransactionType.CustomerInvoice, company, imageBytes)
		{ }
    [JsonConstructor]
    public CustomerInvoiceTransaction(string id, string correlationId, DateTime created, TransactionState state, Company.MicrosoftGroupIdentifier groupIdentifier, string imageFileName, DateTime? posted, IEnumerable<VerbResponseMessage> messages)
      : base(id, correlationId, created, state, TransactionType.CustomerInvoice, groupIdentifier, imageFileName, posted, messages)
    { }

    /// <summary>
    /// The cheque number is checked as a plain string against the schema's ChequeNo field, inside
    /// the paid-exclusive wrapper.
    /// </summary>
    protected override IValidator GetChequeNumberFieldValidator(Schema.TransactionSchema captureSchema)
		{
			return new PaidExclusiveFieldValidator(new StringValidator(TransactionFieldName.ChequeNo, captureSchema.GetFieldByName(TransactionFieldName.ChequeNo)));
		}
		protected override IValidator GetBankAccountFieldValidator(Schema.TransactionSchema captureSchema)
		{
			return new PaidExclusiveFieldValidator(new ResourceSelectionValidator(TransactionFieldName.BankAccount, captureSchema.GetFieldByName(TransactionFieldName.BankAccount)));
		}
		protected override void SetDefaultValuesForInitialCreation()
		{
			// The base defaults run first, so the two assignments below win for DueDate and
			// IsPaid.
			base.SetDefaultValuesForInitialCreation();
			// The time is truncated to midnight UTC of the current day.
			this.DueDate = DateTime.UtcNow.Date;
			this.IsPaid = false;
		}
    public override Resource.CodedResourceBase GetResourceContext()
    {
      return Customer;
    }
  }
}
