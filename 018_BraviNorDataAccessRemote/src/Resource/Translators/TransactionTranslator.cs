using BraviNor.DataAccess.Remote.Model;
using BraviNor.DataAccess.Remote.Resource.Interfaces;
using BraviNor.Model;
using BraviNor.Model.Resource;
using Company = BraviNor.Model.Company;
using BraviNor.Model.Transaction;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RemoteConstants = BraviNor.DataAccess.Remote.Constants;

namespace BraviNor.DataAccess.Remote.Resource.Translators
{
    /// <summary>
    /// Turns a captured transaction into the resource service's transaction records: the main
    /// payload carries the transaction's correlation id as its id, and a paid invoice adds the
    /// payment as a second payload whose originator is that same id.
    /// </summary>
    public class TransactionTranslator : ITransactionTranslator
    {
        /// <summary>
        /// The ledger transaction type of each capture type whose record does not depend on the
        /// bank account (expense and income do, see GetSchemaTransactionType).
        /// </summary>
        private static readonly IReadOnlyDictionary<TransactionType, string> _SchemaTransactionTypes = new Dictionary<TransactionType, string>
        {
            { TransactionType.ImageOnly, RemoteConstants.Overdrive.ImageOnlyArtefactType },
            { TransactionType.CustomerInvoice, "SalesInvoice" },
            { TransactionType.CustomerReceipt, "SalesReceipt" },
            { TransactionType.SupplierInvoice, "PurchaseInvoice" },
            { TransactionType.SupplierPayment, "PurchasePayment" }
        };

        /// <summary>
        /// The ledger transaction type of the payment that settles a paid invoice.
        /// </summary>
        private static readonly IReadOnlyDictionary<TransactionType, string> _PaymentTransactionTypes = new Dictionary<TransactionType, string>
        {
            { TransactionType.CustomerInvoice, "SalesReceipt" },
            { TransactionType.SupplierInvoice, "PurchasePayment" }
        };

        public Task<PreparedTransactions> TranslateFromModelAsync(Company company, LedgerTransaction captureTransaction)
        {
            if (company == null) throw new ArgumentNullException(nameof(company));
            if (captureTransaction == null) throw new ArgumentNullException(nameof(captureTransaction));

            var prepared = new PreparedTransactions { Main = BuildMainPayload(company, captureTransaction) };

            if (captureTransaction.IsPaid == true && _PaymentTransactionTypes.TryGetValue(captureTransaction.Type, out var paymentType))
            {
                prepared.Additional = BuildPaymentPayload(company, captureTransaction, paymentType);
            }

            return Task.FromResult(prepared);
        }

        /// <summary>
        /// Expense and income are bank, cash or credit card payments and receipts after the type
        /// of their bank account (bank when the type is unknown).
        /// </summary>
        public string GetSchemaTransactionType(TransactionBase captureTransaction)
        {
            if (captureTransaction == null) throw new ArgumentNullException(nameof(captureTransaction));

            switch (captureTransaction.Type)
            {
                case TransactionType.Expense:
                    return GetBankTypePrefix(captureTransaction.BankAccount) + "Payment";
                case TransactionType.Income:
                    return GetBankTypePrefix(captureTransaction.BankAccount) + "Receipt";
                default:
                    return _SchemaTransactionTypes.TryGetValue(captureTransaction.Type, out var schemaType)
                        ? schemaType
                        : throw new ArgumentOutOfRangeException(nameof(captureTransaction), $"Transaction type '{captureTransaction.Type}' is not supported");
            }
        }

        private TransactionPayload BuildMainPayload(Company company, LedgerTransaction transaction)
        {
            var payload = BuildLinkedPayload(company, transaction, transaction.CorrelationId, RemoteConstants.RemoteResource.TransactionOriginator.First);

            payload.Type = GetSchemaTransactionType(transaction);
            payload.Date = transaction.Date;
            payload.DueDate = transaction.DueDate;
            // Receipts and payments capture no nominal account; their account is the bank.
            payload.AccountId = (transaction.Account ?? transaction.BankAccount)?.Id;
            payload.DivisionId = transaction.Department?.Id;
            payload.ProjectId = transaction.Project?.Id;
            payload.SupplierId = transaction.Supplier?.Id;
            payload.Reference = transaction.CompoundReference;
            payload.Description = transaction.Details;
            // The float amounts go through decimal, so the payload carries them as typed (45.6, not 45.59999847).
            payload.NetAmount = (double?)(decimal?)transaction.Net;
            payload.TaxAmounts = transaction.TaxAmounts?
                .Where(amount => amount != null)
                .Select(amount => new RalreTia.Services.Resource.Model.TaxAmount { Amount = (double)(decimal)amount.Amount, Code = amount.Code?.Code })
                .ToList();

            if (!string.IsNullOrWhiteSpace(transaction.ChequeNo))
            {
                payload.AdditionalData = new Dictionary<string, object> { { "chequeNo", transaction.ChequeNo } };
            }

            return payload;
        }

        /// <summary>
        /// The payment of the full gross amount on the date paid, through the bank account.
        /// </summary>
        private TransactionPayload BuildPaymentPayload(Company company, LedgerTransaction transaction, string paymentType)
        {
            var payload = BuildLinkedPayload(company, transaction, Guid.NewGuid().ToString(), RemoteConstants.RemoteResource.TransactionOriginator.Second);

            payload.Type = paymentType;
            payload.Date = transaction.DatePaid;
            payload.AccountId = transaction.BankAccount?.Id;
            payload.Reference = transaction.PayRef;
            payload.Description = transaction.Details;
            payload.NetAmount = (double)(decimal)transaction.Gross;

            return payload;
        }

        /// <summary>
        /// The fields both payloads share: id, times, schema, the linked resource, its currency and
        /// the originator (the captured transaction's correlation id).
        /// </summary>
        private TransactionPayload BuildLinkedPayload(Company company, LedgerTransaction transaction, string id, string originatorType)
        {
            var linkedResource = transaction.GetResourceContext();

            return new TransactionPayload
            {
                Id = id,
                Created = transaction.Created,
                LastModified = DateTime.UtcNow,
                Schema = company.SchemaName,
                LinkId = GetLinkId(linkedResource, transaction),
                LinkType = GetLinkType(linkedResource),
                Currency = (linkedResource as ICurrencyMappedResource)?.Currency ?? company.Resource?.BaseCurrency,
                OriginatorType = originatorType,
                OriginatorId = transaction.CorrelationId
            };
        }

        /// <summary>
        /// The resource's code where the dataset identifies that kind of resource by code, else its
        /// id (as for its artefacts).
        /// </summary>
        private string GetLinkId(CodedResourceBase linkedResource, TransactionBase transaction)
        {
            bool codeSupported = linkedResource is BankAccount ? transaction.GlobalSchema.IsBankCodeSupported
                : linkedResource is Customer ? transaction.GlobalSchema.IsCustomerCodeSupported
                : linkedResource is Supplier && transaction.GlobalSchema.IsSupplierCodeSupported;

            return codeSupported && !string.IsNullOrWhiteSpace(linkedResource.Code) ? linkedResource.Code : linkedResource?.Id;
        }

        private string GetLinkType(CodedResourceBase linkedResource)
        {
            return linkedResource is BankAccount ? "bank"
                : linkedResource is Customer ? "customer"
                : linkedResource is Supplier ? "supplier"
                : null;
        }

        private string GetBankTypePrefix(BankAccount bankAccount)
        {
            switch (bankAccount?.Type)
            {
                case BankAccount.BankAccountType.Cash:
                    return "Cash";
                case BankAccount.BankAccountType.CreditCard:
                    return "CreditCard";
                default:
                    return "Bank";
            }
        }
    }
}
