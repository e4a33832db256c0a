using System.Collections.Generic;

namespace BraviNor.DataAccess.Remote.Model
{
    /// <summary>
    /// A ledger transaction as the posttransaction verb carries it: the resource service's
    /// transaction record plus the supplier of a bank transaction and any further captured values.
    /// Serialized with <see cref="OverdriveTransactionResolver"/>.
    /// </summary>
    public class TransactionPayload : RalreTia.Services.Resource.Model.Transaction
    {
        /// <summary>
        /// The supplier named on a transaction whose link is another resource (e.g. an expense
        /// paid from a bank account).
        /// </summary>
        public string SupplierId { get; set; }

        /// <summary>
        /// Captured values the transaction record has no field for, by name.
        /// </summary>
        public IDictionary<string, object> AdditionalData { get; set; }
    }
}
