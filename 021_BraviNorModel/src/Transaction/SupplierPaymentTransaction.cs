/*
 * Supplier payment: a ledger transaction fixed to TransactionType.SupplierPayment that keeps every
 * base validator, default and state rule, and reports its Supplier as resource context.
 */
using Newtonsoft.Json;
using BraviNor.Model.Resource;
using static BraviNor.Model.Resource.VerbResponse;
using System;
using System.Collections.Generic;

namespace BraviNor.Model.Transaction
{
    /// <summary>
    /// A manually created supplier payment, typically cash-related. 
    /// Contrast with payment transactions ('allocations') of a supplier invoice
    /// </summary>
    public class SupplierPaymentTransaction : LedgerTransaction
    {
        #region Construction
        /// <summary>
        /// Creation path; only the base default Date is applied, with no DueDate or IsPaid
        /// defaults.
        /// </summary>
        public SupplierPaymentTransaction(Company company, byte[] imageBytes)
            : base(TransactionType.SupplierPayment, company, imageBytes)
        {
        }

        /// <summary>
        /// Json.NET rehydration constructor; the type is fixed rather than read from the data, and
        /// the correlation id must be a GUID.
        /// </summary>
        [JsonConstructor]
        public SupplierPaymentTransaction(string id,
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
                   TransactionType.SupplierPayment,
                   groupIdentifier,
                   imageFileName,
                   posted,
                   messages)
        {
        }
        #endregion

        /// <summary>
        /// Null until Supplier is assigned, so a summary can then carry no resource context.
        /// </summary>
        public override CodedResourceBase GetResourceContext()
        {
            return Supplier;
        }
    }
}
