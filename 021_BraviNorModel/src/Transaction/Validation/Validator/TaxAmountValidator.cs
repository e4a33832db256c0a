/*
 * Checks a ledger transaction's VAT tax amounts against its main tax code. PerformValidation runs
 * a fixed series of checks and returns at the first failure, so each call reports at most one
 * reason. Transactions that are not ledger transactions always pass.
 */
using BraviNor.Model.Resource;
using BraviNor.Model.Transaction.Validation.FailureReason;
using System.Linq;

namespace BraviNor.Model.Transaction.Validation.Validator
{
	public class TaxAmountValidator : FieldValidatorBase
	{
		private const TransactionFieldName _TaxField = TransactionFieldName.VAT;

		public TaxAmountValidator()
			: base(TransactionFieldName.VAT)
		{ }

		public override bool DoesFieldHaveValue<TTransaction>( TTransaction transaction )
		{
			// A null collection and an empty collection both count as no value.
			var taxAmounts = GetBoundFieldValue<System.Collections.Generic.IEnumerable<TaxAmount>, TTransaction>( transaction );
			return ( taxAmounts != null ) && taxAmounts.Any();
		}

		public override bool IsBoundToField( TransactionFieldName fieldName )
		{
			return fieldName == TransactionFieldName.VAT;
		}

		protected override IValidationResult PerformValidation<TTransaction>( TTransaction transaction )
		{
			var ledger = ( transaction as LedgerTransaction );
			if ( ledger == null )
				return ValidationResult.Success;

			var mainTaxCode = ledger.TaxCode;

			// With no main tax code, any tax amount is an error. This runs before the visibility
			// check, so hidden VAT with amounts and no code gets the tax-code reason.
			if ( mainTaxCode == null )
			{
				// we need to special case the ledger transaction with no main tax code

				// there's no main tax code

				if ( ( ledger.TaxAmounts != null ) && ledger.TaxAmounts.Any() )
					return ValidationResult.CreateFailure( new TaxAmountCanOnlyBeSuppliedWhenTaxCodeSetConstraint( TransactionFieldName.VAT ) );

				return ValidationResult.Success;
			}

			var tranSchema = ledger?.Schema;
			// A null schema or a null VAT entry makes this comparison false, so validation
			// continues as if the field were visible.
			if ( tranSchema?.VAT?.Visible == false )
			{
				if ( ( ledger.TaxAmounts != null ) && ledger.TaxAmounts.Any() )
					return ValidationResult.CreateFailure( new ValueSuppliedForNonSupportedFieldConstraint( TransactionFieldName.VAT ) );

				return ValidationResult.Success;
			}

			// there is a main tax code

			if ( ( ledger.TaxAmounts == null ) || !ledger.TaxAmounts.Any() )
				return ValidationResult.CreateFailure( new TaxAmountMustBeSuppliedWhenTaxCodeSetConstraint( TransactionFieldName.VAT ) );

			// A null entry in the collection also fails here, through the null-conditional access.
			if ( ledger.TaxAmounts.Any( taxAmount => taxAmount?.Code == null ) )
				return ValidationResult.CreateFailure( new TaxAmountMissingCodeConstraint( TransactionFieldName.VAT ) );

			// NaN compares false against zero, so it has to be tested on its own.
			if ( ledger.TaxAmounts.Any( taxAmount => ( taxAmount.Amount < 0 ) || float.IsNaN( taxAmount.Amount ) ) )
				return ValidationResult.CreateFailure( new TaxAmountMustBeZeroOrGreaterConstraint( TransactionFieldName.VAT ) );

			// With a single amount, the main code Id must equal its code Id or its ParentId,
			// ignoring case. For example, main 'A' passes with code 'a', or with code 'B' whose
			// ParentId is 'A'.
			if ( ledger.TaxAmounts.Count() == 1)
			{
				// single tax amount
				// the mapping enforces the main tax code is the same or parent of this one

				if ( !mainTaxCode.Id.Equals( ledger.TaxAmounts.First().Code.Id, System.StringComparison.InvariantCultureIgnoreCase ) && !mainTaxCode.Id.Equals( ledger.TaxAmounts.First().Code.ParentId, System.StringComparison.InvariantCultureIgnoreCase ) )
					return ValidationResult.CreateFailure( new TaxAmountMustMatchMainTaxCodeConstraint( TransactionFieldName.VAT ) );

				return ValidationResult.Success;
			}
			else if ( ledger.TaxAmounts.Any( amount => !mainTaxCode.IsParentOf( amount.Code ) ) )
				return ValidationResult.CreateFailure( new TaxAmountsMustMatchSelectedParentTaxCodeConstraint( TransactionFieldName.VAT ) );

			// the same code must not be present more than once
			if ( ( ledger.TaxAmounts?.Select( taxAmount => taxAmount.Code ).GroupBy( code => code.Id ).Where( group => group.Count() > 1 ).ToList()?.Any() ?? false) == true)
				return ValidationResult.CreateFailure( new TaxAmountDuplicateTaxCodesConstraint( TransactionFieldName.VAT ) );

			// This is reached only when several amounts all pass IsParentOf and no two share a
			// code Id. The grouping uses default string equality, so Ids that differ only in case
			// are not counted as duplicates.
			return ValidationResult.Success;
		}
	}
}
