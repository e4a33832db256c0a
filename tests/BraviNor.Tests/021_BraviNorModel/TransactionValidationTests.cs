/*
 * Tests transaction validation with a table of named cases. Each case starts from Capture.Filled,
 * which is valid, optionally passes a global ledger schema, and applies one change. It then
 * expects either a valid result, or failures that all have one reason type with at least one bound
 * to the named field. A separate theory checks every type both ways: filled is valid, and newly
 * created fails with reasons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraviNor.Model.Resource;
using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.Transaction;
using BraviNor.Model.Transaction.Validation.FailureReason;
using Xunit;

namespace BraviNor.Tests.Part021
{
    public class TransactionValidationTests
    {
        [Theory]
        [InlineData(TransactionType.ImageOnly)]
        [InlineData(TransactionType.Expense)]
        [InlineData(TransactionType.Income)]
        [InlineData(TransactionType.CustomerInvoice)]
        [InlineData(TransactionType.CustomerReceipt)]
        [InlineData(TransactionType.SupplierInvoice)]
        [InlineData(TransactionType.SupplierPayment)]
        public void Validate_PassesACompleteCaptureAndFailsAnEmptyOne(TransactionType type)
        {
            // This form calls IsValid() on the transaction, while the next lines read IsValid and
            // FailureReasons from the result of Validate().
            Assert.True(Capture.Filled(type).IsValid());

            var empty = Capture.New(type).Validate();
            Assert.False(empty.IsValid);
            Assert.NotEmpty(empty.FailureReasons);
        }

        /// <summary>
        /// Type defaults to Expense and Change does nothing by default. When ChangeAny is set it
        /// replaces Change, which is needed for transactions that are not LedgerTransaction. A null
        /// Reason means the change must leave the capture valid.
        /// </summary>
        private class Case
        {
            public TransactionType Type = TransactionType.Expense;
            public TransactionSchemaMetadata Global;
            public Action<LedgerTransaction> Change = _ => { };
            public Action<TransactionBase> ChangeAny;
            public Type Reason;
            public TransactionFieldName Field;
        }

        /// <summary>
        /// Ledger reference rules: at most 10 characters, only uppercase letters, digits and
        /// hyphens, and no list of allowed values.
        /// </summary>
        private static readonly SchemaMetadata _ReferenceRules = new SchemaMetadata { MaxLength = 10, Pattern = "^[A-Z0-9-]+$", PossibleValues = null };
        private static TaxCode Code(string id, string parentId = null) => new TaxCode { Id = id, Code = id, ParentId = parentId };
        private static TaxAmount Tax(TaxCode code, float amount) => new TaxAmount { Code = code, Amount = amount };

        /// <summary>
        /// Many cases come in pairs around a limit. For example, 61 characters of Details fail
        /// MaxLength while 60 pass, so the Details limit is 60. "ab" breaks the reference pattern
        /// with lowercase letters, and "C3" is not one of the allowed A1 and B2.
        /// </summary>
        private static readonly Dictionary<string, Case> _Cases = new Dictionary<string, Case>
        {
            ["required field empty"] = new Case { Change = t => t.Net = null, Reason = typeof(RequiredValueConstraint), Field = TransactionFieldName.Net },
            ["hidden field filled"] = new Case { Change = t => t.Customer = new Customer { Id = "c" }, Reason = typeof(ValueSuppliedForNonSupportedFieldConstraint), Field = TransactionFieldName.Customer },
            ["hidden paid flag set"] = new Case { Change = t => t.IsPaid = true, Reason = typeof(ValueSuppliedForNonSupportedFieldConstraint), Field = TransactionFieldName.Paid },
            ["text too long"] = new Case { Change = t => t.Details = new string('x', 61), Reason = typeof(MaxLengthConstraint), Field = TransactionFieldName.Details },
            ["text at its length"] = new Case { Change = t => t.Details = new string('x', 60) },
            ["ref off the ledger pattern"] = new Case { Global = new TransactionSchemaMetadata { Reference = _ReferenceRules }, Change = t => t.Ref = "ab", Reason = typeof(PatternMatchConstraint), Field = TransactionFieldName.Ref },
            ["ref not a ledger value"] = new Case { Global = new TransactionSchemaMetadata { Reference = new SchemaMetadata { PossibleValues = new[] { "A1", "B2" } } }, Change = t => t.Ref = "C3", Reason = typeof(DefinedValueConstraint), Field = TransactionFieldName.Ref },
            ["ref too long after the prefix"] = new Case { Global = new TransactionSchemaMetadata { Reference = _ReferenceRules }, Change = t => { t.Prefix = "INV"; t.Ref = "1234567"; }, Reason = typeof(MaxLengthConstraint), Field = TransactionFieldName.Ref },
            ["ref fits after the prefix"] = new Case { Global = new TransactionSchemaMetadata { Reference = _ReferenceRules }, Change = t => { t.Prefix = "INV"; t.Ref = "123456"; } },
            ["prefix not its exact length"] = new Case { Change = t => t.Prefix = "AB", Reason = typeof(ExactLengthConstraint), Field = TransactionFieldName.Prefix },
            ["prefix with a bad character"] = new Case { Change = t => t.Prefix = "A#B", Reason = typeof(PatternMatchConstraint), Field = TransactionFieldName.Prefix },
            ["date not utc"] = new Case { Change = t => t.Date = DateTime.Now, Reason = typeof(UtcDateConstraint), Field = TransactionFieldName.Date },
            ["due date before the date"] = new Case { Type = TransactionType.CustomerInvoice, Change = t => t.DueDate = t.Date.Value.AddDays(-1), Reason = typeof(DateOnOrAfterLinkedDateConstraint), Field = TransactionFieldName.DueDate },
            ["due date later on the same day"] = new Case { Type = TransactionType.CustomerInvoice, Change = t => t.DueDate = t.Date.Value.AddHours(5) },
            ["paid before the date"] = new Case { Type = TransactionType.SupplierInvoice, Change = t => { t.IsPaid = true; t.DatePaid = t.Date.Value.AddDays(-1); t.BankAccount = new BankAccount { Id = "b" }; }, Reason = typeof(DateOnOrAfterLinkedDateConstraint), Field = TransactionFieldName.DatePaid },
            ["paid invoice without a bank"] = new Case { Type = TransactionType.CustomerInvoice, Change = t => { t.IsPaid = true; t.DatePaid = t.Date; }, Reason = typeof(RequiredValueConstraint), Field = TransactionFieldName.BankAccount },
            ["payment fields of a paid invoice"] = new Case { Type = TransactionType.CustomerInvoice, Change = t => { t.IsPaid = true; t.DatePaid = t.Date; t.PayRef = "P1"; t.ChequeNo = "100"; t.BankAccount = new BankAccount { Id = "b" }; } },
            ["pay ref on an unpaid invoice"] = new Case { Type = TransactionType.CustomerInvoice, Change = t => t.PayRef = "P1", Reason = typeof(PaidValueSuppliedWhereTransactionUnpaidConstraint), Field = TransactionFieldName.PayRef },
            ["bank on an unpaid invoice"] = new Case { Type = TransactionType.SupplierInvoice, Change = t => t.BankAccount = new BankAccount { Id = "b" }, Reason = typeof(PaidValueSuppliedWhereTransactionUnpaidConstraint), Field = TransactionFieldName.BankAccount },
            ["negative amount"] = new Case { Change = t => t.Net = -0.01f, Reason = typeof(MonetaryAmountMustBePositiveConstraint), Field = TransactionFieldName.Net },
            ["amount not a number"] = new Case { Change = t => t.Net = float.NaN, Reason = typeof(MonetaryAmountMustBePositiveConstraint), Field = TransactionFieldName.Net },
            ["zero amount"] = new Case { Change = t => t.Net = 0 },
            ["image only with no choice"] = new Case { Type = TransactionType.ImageOnly, ChangeAny = t => t.Supplier = null, Reason = typeof(ExactlyOneImageOnlyResourceConstraint), Field = TransactionFieldName.BankAccount },
            ["image only changes its choice"] = new Case { Type = TransactionType.ImageOnly, ChangeAny = t => t.Customer = new Customer { Id = "c" } },
            ["tax without a tax code"] = new Case { Change = t => t.TaxAmounts = new[] { Tax(Code("T1"), 20) }, Reason = typeof(TaxAmountCanOnlyBeSuppliedWhenTaxCodeSetConstraint), Field = TransactionFieldName.VAT },
            ["tax code without tax"] = new Case { Change = t => t.TaxCode = Code("T1"), Reason = typeof(TaxAmountMustBeSuppliedWhenTaxCodeSetConstraint), Field = TransactionFieldName.VAT },
            ["tax without its code"] = new Case { Change = t => { t.TaxCode = Code("T1"); t.TaxAmounts = new[] { Tax(null, 20) }; }, Reason = typeof(TaxAmountMissingCodeConstraint), Field = TransactionFieldName.VAT },
            ["negative tax"] = new Case { Change = t => { t.TaxCode = Code("T1"); t.TaxAmounts = new[] { Tax(Code("T1"), -1) }; }, Reason = typeof(TaxAmountMustBeZeroOrGreaterConstraint), Field = TransactionFieldName.VAT },
            ["tax of another code"] = new Case { Change = t => { t.TaxCode = Code("T1"); t.TaxAmounts = new[] { Tax(Code("T2"), 5) }; }, Reason = typeof(TaxAmountMustMatchMainTaxCodeConstraint), Field = TransactionFieldName.VAT },
            ["taxes outside the parent code"] = new Case { Change = t => { t.TaxCode = Code("T1"); t.TaxAmounts = new[] { Tax(Code("T11", "T1"), 5), Tax(Code("T2"), 5) }; }, Reason = typeof(TaxAmountsMustMatchSelectedParentTaxCodeConstraint), Field = TransactionFieldName.VAT },
            ["the same tax code twice"] = new Case { Change = t => { t.TaxCode = Code("T1"); t.TaxAmounts = new[] { Tax(Code("T11", "T1"), 5), Tax(Code("T11", "T1"), 5) }; }, Reason = typeof(TaxAmountDuplicateTaxCodesConstraint), Field = TransactionFieldName.VAT },
            ["tax of the child codes"] = new Case { Change = t => { t.TaxCode = Code("T1"); t.TaxAmounts = new[] { Tax(Code("T11", "T1"), 5), Tax(Code("T12", "T1"), 2) }; } },
        };

        /// <summary>
        /// Built from the dictionary keys so each case runs and reports under its own name.
        /// </summary>
        public static TheoryData<string> Cases => new TheoryData<string>(_Cases.Keys);

        [Theory]
        [MemberData(nameof(Cases))]
        public void Validate_AppliesEachFieldRule(string name)
        {
            var rule = _Cases[name];
            var transaction = Capture.Filled(rule.Type, rule.Global);
            // Casting to LedgerTransaction throws InvalidCastException for other types, so their
            // cases must use ChangeAny.
            if (rule.ChangeAny != null) rule.ChangeAny(transaction); else rule.Change((LedgerTransaction)transaction);

            var result = transaction.Validate();

            if (rule.Reason == null)
            {
                // On failure, the message lists the reasons that made the capture invalid.
                Assert.True(result.IsValid, string.Join(", ", result.FailureReasons));
                return;
            }
            Assert.False(result.IsValid);
            // Every reason must be of the expected type, so a case has to break exactly one kind
            // of rule. Any extra failure caused by the change fails the test.
            Assert.All(result.FailureReasons, reason => Assert.IsType(rule.Reason, reason));
            Assert.Contains(result.FailureReasons, reason => reason.BoundField == rule.Field);
        }
    }
}
