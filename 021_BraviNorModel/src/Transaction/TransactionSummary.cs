using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using BraviNor.Model.Resource;
using System;

namespace BraviNor.Model.Transaction
{
    /// <summary>
    /// Provides a high-level summary of a transaction for review and browsing
    /// </summary>
    public class TransactionSummary
    {
        /// <summary>
        /// Instances come only from the static factories, so every property is set at build time.
        /// </summary>
        private TransactionSummary()
        {
        }

        /// <summary>
        /// Image-only transactions leave GrossValue, Paid and Ref null.
        /// </summary>
        public static TransactionSummary FromImageOnlyTransaction(Company company, ImageOnlyTransaction transaction)
        {
            return CreateSummaryForBaseTransaction(company, transaction);
        }

        /// <summary>
        /// GrossValue is always a number here, 0 when Net and tax are missing. If a prefix is set,
        /// Ref needs the transaction to be initialised.
        /// </summary>
        public static TransactionSummary FromLedgerTransaction(Company company, LedgerTransaction transaction)
        {
            TransactionSummary summary = CreateSummaryForBaseTransaction(company, transaction);
            summary.GrossValue = transaction.Gross;
            summary.Paid = transaction.IsPaid;
            summary.Ref = transaction.CompoundReference;

            return summary;
        }

        #region Private

        /// <summary>
        /// The transaction is checked before the company. IsDeletable is a snapshot and does not
        /// follow later state changes.
        /// </summary>
        private static TransactionSummary CreateSummaryForBaseTransaction(Company company, TransactionBase transaction)
        {
            if (transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            if (company == null)
                throw new ArgumentNullException(nameof(company));

            return new TransactionSummary
            {
                Created = transaction.Created,
                CompanyName = company.Resource?.Name,
                Id = transaction.Id,
                ResourceContext = transaction.GetResourceContext(),
                State = transaction.State,
                Type = transaction.Type,
                IsDeletable = transaction.CanBeDeleted(),
                Posted = transaction.Posted
            };
        }
        #endregion

        /// <summary>For summary-sorting purposes
        /// </summary>
        public DateTime Created { get; private set; }

        /// <summary>Company *name*, not Id
        /// </summary>
        public string CompanyName { get; private set; }

        /// <summary>
        /// Null only for image-only transactions.
        /// </summary>
        public float? GrossValue { get; private set; }

        public string Id { get; private set; }

        /// <summary>For cashflow-awareness
        /// </summary>
        public bool? Paid { get; private set; }

        /// <summary>For contextual/ quick-selection & user-awareness
        /// </summary>
        public string Ref { get; private set; }

        /// <summary>Typically 'Supplier' or 'Nominal Account', but this was introduced to support Customers too
        /// </summary>
        public CodedResourceBase ResourceContext { get; private set; }

        /// <summary>Internal tracking
        /// </summary>
        public TransactionState State { get; private set; }

        /// <summary>Internal tracking (Equivalent to the '$type' field)
        /// </summary>
        public TransactionType Type { get; private set; }

        /// <summary>For Sage-upload link-up, where Posted equals CreatedDate on the response message
        /// </summary>
        public DateTime? Posted { get; private set; }

        /// <summary>Indicates if a transaction still qualifies for the one-off deletion permission
        /// </summary>
        public bool IsDeletable { get; private set; }
    }
}
