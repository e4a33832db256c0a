/*
 * Income form of a ledger transaction, with the type fixed to Income in both the new-capture and
 * JSON constructors. Its resource context is the bank account.
 */
using Newtonsoft.Json;
using BraviNor.Common.Localization;
using static BraviNor.Model.Resource.VerbResponse;
using System;
using System.Collections.Generic;

namespace BraviNor.Model.Transaction
{
  public class IncomeTransaction : LedgerTransaction
  {
    public IncomeTransaction(Company company, byte[] imageBytes)
      : base(TransactionType.Income, company, imageBytes)
    { }
    [JsonConstructor]
    public IncomeTransaction(string id, string correlationId, DateTime created, TransactionState state, Company.MicrosoftGroupIdentifier groupIdentifier, string imageFileName, DateTime? posted, IEnumerable<VerbResponseMessage> messages)
      : base(id, correlationId, created, state, TransactionType.Income, groupIdentifier, imageFileName, posted, messages)
    { }

    /// <summary>
    /// Returns null when no bank account has been chosen.
    /// </summary>
    public override Resource.CodedResourceBase GetResourceContext()
    {
      return BankAccount;
    }
  }
}
