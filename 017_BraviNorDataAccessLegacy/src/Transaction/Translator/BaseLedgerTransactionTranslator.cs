/*
 * Adds ledger helpers on top of BaseTranslator that turn a payload's text fields into trimmed
 * strings, parsed floats, UTC-labelled dates and tax resources. Concrete ledger translators call
 * these helpers from PerformActivityItemTranslation. Each one supplies only GetTransactionDate,
 * which picks the payload date. Tax resolution is layered: a primary TaxCode must resolve first.
 * Then up to five grouped code and amount pairs are preferred, with a single VAT amount as the
 * fallback. Error messages are produced only for activities whose state maps to Rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraviNor.DataAccess.Legacy.LegacyModel;
using BraviNor.Model.Transaction;
using BraviNor.Model.Resource;
using static BraviNor.Model.Resource.VerbResponse;

namespace BraviNor.DataAccess.Legacy.Transaction.Translator
{
    public abstract class BaseLedgerTransactionTranslator<TTransaction, TActivityItemPayload> : BaseTranslator<TTransaction, TActivityItemPayload>
        where TTransaction : TransactionBase
        where TActivityItemPayload : LegacyModel.Transaction._TransactionBase
    {
        /// <summary>
        /// Returns the payload date that counts as the transaction date; a null result makes
        /// ResolveTransactionDate fall back to DateTime.MinValue rather than fail.
        /// </summary>
        protected abstract DateTime? GetTransactionDate(TActivityItemPayload transaction);

        /// <summary>
        /// Uses the trimmed activity ID as the correlation id, the same value ResolveImageFileName
        /// returns; a null activity or a blank ID throws instead of yielding null.
        /// </summary>
        protected String ResolveCorrellationId(ActivityItem<TActivityItemPayload> activity)
        {
            if (String.IsNullOrWhiteSpace(activity?.ID))
            {
                throw new ApplicationException("Could not determine correlationId");
            }

            return activity.ID.Trim();
        }

        /// <summary>
        /// Builds the TaxCode from the shared coded-resource mapping, then sets ParentId from the
        /// trimmed string form of CustomData, or null when that is null or blank; CustomData ' T1 '
        /// gives ParentId 'T1'.
        /// </summary>
        protected TaxCode ResolveTaxCodeResource(ContractBase legacyResource)
        {
            var resource = legacyResource == null ? null : ResolveCodedResource<TaxCode>(legacyResource);
            if (resource == null)
            {
                return null;
            }

            resource.ParentId = String.IsNullOrWhiteSpace(legacyResource.CustomData?.ToString()) ? null : legacyResource.CustomData.ToString().Trim();
            return resource;
        }

        /// <summary>
        /// Returns null, not an empty list, unless the state maps to Rejected and the message is
        /// non-blank; an unparseable state maps to Completed, so it never yields messages.
        /// </summary>
        protected IEnumerable<VerbResponseMessage> ResolveErrorMessages(ActivityItem<TActivityItemPayload> activity)
        {
            // Parse current state of the Activity
            if (ResolveTransactionState(activity) != TransactionState.Rejected || String.IsNullOrWhiteSpace(activity.ErrorMessage))
            {
                return null;
            }

            // return the error message contained in the activity
            return new List<VerbResponseMessage>() { new VerbResponseMessage() { Message = activity.ErrorMessage.Trim() } };
        }

        protected DateTime ResolveTransactionDate(TActivityItemPayload transaction)
        {
            var transactionDate = GetTransactionDate(transaction);
            // SpecifyKind only relabels the value as UTC without shifting its clock time, and
            // .Date then drops the time, so a 14:30 value keeps its calendar day and becomes
            // midnight.
            return MarshallDateToUtc(transactionDate ?? DateTime.MinValue).Date;
        }

        /// <summary>
        /// Like ResolvePrefix and ResolveReference, a null payload or a blank value becomes null,
        /// so the target model receives trimmed text or nothing.
        /// </summary>
        protected string ResolveDetails(TActivityItemPayload transaction)
        {
            if (!String.IsNullOrWhiteSpace(transaction?.Details))
            {
                return transaction.Details.Trim();
            }

            return null;
        }

        protected string ResolvePrefix(TActivityItemPayload transaction)
        {
            if (!String.IsNullOrWhiteSpace(transaction?.Prefix))
            {
                return transaction.Prefix.Trim();
            }

            return null;
        }

        protected string ResolveReference(TActivityItemPayload transaction)
        {
            if (!string.IsNullOrWhiteSpace(transaction?.Ref))
            {
                return transaction.Ref.Trim();
            }

            return null;
        }

        /// <summary>
        /// float.TryParse here follows the current culture, and text that fails to parse gives null
        /// instead of throwing.
        /// </summary>
        protected float? ResolveNet(TActivityItemPayload transaction)
        {
            float result;
            if (!string.IsNullOrWhiteSpace(transaction?.Net) && float.TryParse(transaction.Net, out result))
            {
                return result;
            }

            return null;
        }

        protected IEnumerable<TaxAmount> ResolveTaxAmounts(TActivityItemPayload transaction)
        {
            // Without a resolvable primary TaxCode no tax amounts are returned at all, even when
            // grouped pairs or a VAT amount are present.
            var taxCode = ResolveTaxCodeResource(transaction?.TaxCode);
            if (taxCode == null)
            {
                return null;
            }

            IEnumerable<TaxAmount> taxAmounts;
            // Grouped pairs win only when at least one parsed; otherwise VAT is tried under the
            // primary code, so a present TaxCode and VAT '20.5' give one TaxAmount of 20.5.
            if (TryParseGroupedTaxAmounts(transaction, out taxAmounts))
            {
                return taxAmounts;
            }

            float amount;
            if (!float.TryParse(transaction.VAT, out amount))
            {
                return null;
            }

            return new List<TaxAmount>() { new TaxAmount() { Amount = amount, Code = taxCode } };
        }

        // Do attempt to parse grouped tax properties on the payload from the legacy transaction payload
        private bool TryParseGroupedTaxAmounts(TActivityItemPayload transaction, out IEnumerable<TaxAmount> taxAmounts)
        {
            // taxAmounts stays null unless every slot is checked; an exception while resolving a
            // slot is caught below and reported as false, which sends the caller to the VAT
            // fallback.
            taxAmounts = null;
            try
            {
                var result = new List<TaxAmount>();

                // Slots one to five are checked in order and independently: a slot adds an entry
                // only when its code resolves and its amount parses, and a failing slot does not
                // stop later ones.
                var taxCodeOne = ResolveTaxCodeResource(transaction.TaxCodeAdd1);
                float amountOne;
                if (taxCodeOne != null && Single.TryParse(transaction.TaxAmountAdd1, out amountOne))
                {
                    result.Add(new TaxAmount() { Amount = amountOne, Code = taxCodeOne });
                }

                var taxCodeTwo = ResolveTaxCodeResource(transaction.TaxCodeAdd2);
                float amountTwo;
                if (taxCodeTwo != null && Single.TryParse(transaction.TaxAmountAdd2, out amountTwo))
                {
                    result.Add(new TaxAmount() { Amount = amountTwo, Code = taxCodeTwo });
                }

                var taxCodeThree = ResolveTaxCodeResource(transaction.TaxCodeAdd3);
                float amountThree;
                if (taxCodeThree != null && Single.TryParse(transaction.TaxAmountAdd3, out amountThree))
                {
                    result.Add(new TaxAmount() { Amount = amountThree, Code = taxCodeThree });
                }

                var taxCodeFour = ResolveTaxCodeResource(transaction.TaxCodeAdd4);
                float amountFour;
                if (taxCodeFour != null && Single.TryParse(transaction.TaxAmountAdd4, out amountFour))
                {
                    result.Add(new TaxAmount() { Amount = amountFour, Code = taxCodeFour });
                }

                var taxCodeFive = ResolveTaxCodeResource(transaction.TaxCodeAdd5);
                float amountFive;
                if (taxCodeFive != null && Single.TryParse(transaction.TaxAmountAdd5, out amountFive))
                {
                    result.Add(new TaxAmount() { Amount = amountFive, Code = taxCodeFive });
                }

                taxAmounts = result;
                // The list is assigned even when empty, but false tells ResolveTaxAmounts to
                // ignore it.
                return result.Any();
            }
            catch { } 

            return false;
        }
    }
}
