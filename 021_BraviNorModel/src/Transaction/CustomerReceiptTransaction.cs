/*
 * Customer receipt form of a ledger transaction, with the type fixed to CustomerReceipt in both
 * the new-capture and JSON constructors. Its resource context is the Customer.
 */
using Newtonsoft.Json;
using static BraviNor.Model.Resource.VerbResponse;
using System;
using System.Collections.Generic;

namespace BraviNor.Model.Transaction
{
  public class CustomerReceiptTransaction : LedgerTransaction
  {
    public CustomerReceiptTransaction(Company company, byte[] imageBytes)
      : base(TransactionType.CustomerReceipt, company, imageBytes)
    { }
    [JsonConstructor]
    public CustomerReceiptTransaction(string id, string correlationId, DateTime created, TransactionState state, Company.MicrosoftGroupIdentifier groupIdentifier, string imageFileName, DateTime? posted, IEnumerable<VerbResponseMessage> messages)
      : base(id, correlationId, created, state, TransactionType.CustomerReceipt, groupIdentifier, imageFileName, posted, messages)
    { }

    /// <summary>
    /// Returns null when no customer has been chosen.
    /// </summary>
    public override Resource.CodedResourceBase GetResourceContext()
    {
      return Customer;
    }

  }
}
