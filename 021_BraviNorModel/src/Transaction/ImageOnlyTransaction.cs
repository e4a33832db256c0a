/*
 * Transaction that holds only an image, optionally tagged with one of customer, supplier or bank
 * account. Setting any of those three to a non-null value clears the other two. BuildValidators
 * pairs a selection validator for each of the three fields with an ImageOnlyValidator over the
 * same schema fields. The valid states are New, PendingUpload and Completed; editing is allowed
 * only in PendingUpload, and deletion in PendingUpload or Completed. SetStateAsCompleted records
 * the posted time before moving to Completed.
 */
using Newtonsoft.Json;
using BraviNor.Common.Localization;
using BraviNor.Model.Resource;
using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.Schema;
using BraviNor.Model.Transaction.Validation;
using BraviNor.Model.Transaction.Validation.FailureReason;
using BraviNor.Model.Transaction.Validation.Validator;
using BraviNor.Model.Transaction.Validation.ValidatorFactories;
using System;
using System.Collections.Generic;

namespace BraviNor.Model.Transaction
{
  public class ImageOnlyTransaction : TransactionBase
	{
		/// <summary>
		/// Built once on first use and shared by every instance, so all callers receive the same
		/// list.
		/// </summary>
		private static readonly Lazy<IEnumerable<TransactionState>> _ValidDeletionStates = new Lazy<IEnumerable<TransactionState>>(() =>
		{
			return new List<TransactionState>()
			{
				TransactionState.Completed,
				TransactionState.PendingUpload
			};
		});
		private static readonly Lazy<IEnumerable<TransactionState>> _ValidEditStates = new Lazy<IEnumerable<TransactionState>>(() =>
		{
			return new List<TransactionState>()
			{
				TransactionState.PendingUpload
			};
		});
    public ImageOnlyTransaction(Company company, byte[] imageBytes)
			: base(TransactionType.ImageOnly, company, imageBytes)
		{ }
    [JsonConstructor]
    public ImageOnlyTransaction(string id, DateTime created, TransactionState state, Company.MicrosoftGroupIdentifier groupIdentifier, string imageFileName, DateTime? posted)
      : base(id, created, TransactionType.ImageOnly, state, groupIdentifier, imageFileName, posted)
    { }
		protected override IEnumerable<IValidator> BuildValidators(TransactionSchema captureSchema, TransactionSchemaMetadata globalSchema)
		{
			return new List<IValidator>()
			{
				new ResourceSelectionValidator(TransactionFieldName.Customer, captureSchema.GetFieldByName(TransactionFieldName.Customer)),
				new ResourceSelectionValidator(TransactionFieldName.Supplier, captureSchema.GetFieldByName(TransactionFieldName.Supplier)),
				new ResourceSelectionValidator(TransactionFieldName.BankAccount, captureSchema.GetFieldByName(TransactionFieldName.BankAccount)),
				new ImageOnlyValidator(captureSchema.GetFieldByName(TransactionFieldName.Customer), captureSchema.GetFieldByName(TransactionFieldName.Supplier), captureSchema.GetFieldByName(TransactionFieldName.BankAccount))
			};
		}
    /// <summary>
    /// Unlike the deletion and edit lists, this builds a new list on every call.
    /// </summary>
    protected override IEnumerable<TransactionState> GetValidTransactionStates()
		{
			return new List<TransactionState>()
			{
				TransactionState.New,
				TransactionState.PendingUpload,
				TransactionState.Completed
			};
		}
		protected override IEnumerable<TransactionState> GetStatesWhereDeletionPermitted()
		{
			return _ValidDeletionStates.Value;
		}
		protected override IEnumerable<TransactionState> GetStatesWhereEditingPermitted()
		{
			return _ValidEditStates.Value;
		}
    public override Resource.CodedResourceBase GetResourceContext()
    {
      // The precedence is bank account, then customer, then supplier; the cast lets the ?? chain
      // type-check, and the result is null when none is set.
      return BankAccount ?? Customer as CodedResourceBase ?? Supplier;
    }

    public void SetStateAsCompleted(DateTime postedDateTime)
		{
			// Posted is assigned only through the callback, and the state changes only after this
			// call returns, so a throw leaves the state unchanged.
			ValidateAndAssignUTCDateTime(postedDateTime, nameof(postedDateTime), () =>
			{
				this.Posted = postedDateTime;
			});
			this.SetState(TransactionState.Completed);
		}
		public override TransactionSummary BuildSummary(Company company)
		{
			// The company must belong to the same group, compared by exact Id string; a null
			// company throws an ArgumentException whose message is "company".
			if (company == null || company.Group.Id != this.GroupIdentifier.Id)
			{
				throw new ArgumentException(nameof(company));
			}
			return TransactionSummary.FromImageOnlyTransaction(company, this);
		}
		#region Overrides
		/// <summary>
		/// Only a non-null selection clears the other two; assigning null changes nothing else.
		/// </summary>
		protected override void OnBankAccountChanged()
		{
			if (this.BankAccount != null)
			{
				this.Customer = null;
				this.Supplier = null;
			}
		}
		protected override void OnSupplierChanged()
		{
			if (this.Supplier != null)
			{
				this.Customer = null;
				this.BankAccount = null;
			}
		}
		protected override void OnCustomerChanged()
		{
			if (this.Customer != null)
			{
				this.Supplier = null;
				this.BankAccount = null;
			}
		}
		#endregion
	}
}
