/*
 * Adapts a ledger transaction for data binding. String and nullable properties read from and write
 * to the wrapped transaction, turning blank text into null, dates into UTC-flagged values and
 * numbers into two-decimal strings. Tax is held in a private map of up to five slots, keyed
 * TaxAmount1 to TaxAmount5, and each slot pairs a TaxCode with an amount. SetTaxCodes rebuilds the
 * slots from the transaction's tax code, or from its stored amounts when read-only, and the
 * TaxAmountN setters edit a single slot. In editable mode each edit copies the slots back to the
 * transaction. Visibility flags in the transaction's regional schema gate the VAT slots and
 * several date and payment fields.
 */
using BraviNor.Common;
using BraviNor.Common.ExtensionMethods;
using BraviNor.Core;
using BraviNor.Core.Interfaces;
using BraviNor.Model.Language;
using BraviNor.Model.Resource;
using static BraviNor.Model.Schema.RegionalSchema;
using BraviNor.Model.Transaction;
using BraviNor.UI.Core.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace BraviNor.UI.Core
{
    public class LedgerTransactionViewComponent<TModel> : TransactionViewComponent<TModel> where TModel : LedgerTransaction
    {
        #region Fields

        /// <summary>
        /// Zero serves as the starting amount for every tax slot, and it is also the value that
        /// ToCurrencyString shows as blank or "0.00".
        /// </summary>
        private const float DEFAULT_VALUE = 0;
        /// <summary>
        /// Maps a slot key to its tax entry. ResetValues empties it, SetTaxCodes refills it, and
        /// TaxAmounts exposes its values.
        /// </summary>
        private readonly IDictionary<string, TaxAmount> _taxAmounts;
        /// <summary>
        /// Cache keyed by a parent tax code Id. Each entry holds the full list returned by the
        /// resource service, not only that parent's children.
        /// </summary>
        private readonly IDictionary<string, IEnumerable<TaxCode>> _childTaxCodes;
        #endregion

        #region Properties to Expose Data -- Fields set in bottom frame

        /// <summary>
        /// Starts as an empty TaxCode instead of null.
        /// </summary>
        public TaxCode PreviousTaxCode { get; set; } = new TaxCode();

        #endregion

        #region Constructor

        public LedgerTransactionViewComponent(TModel ledgerTransaction) : this(ledgerTransaction, new ResourceService()) { }

        /// <summary>
        /// A tax code or stored amount at position i goes into slot fieldNames[i]. There are five
        /// entries, so a sixth or later code has no slot to go to.
        /// </summary>
        readonly string[] fieldNames = { "TaxAmount1", "TaxAmount2", "TaxAmount3", "TaxAmount4", "TaxAmount5" };
        public LedgerTransactionViewComponent(TModel transaction, IResourceService resourceService) : base(transaction, resourceService)
        {
            _taxAmounts = new Dictionary<string, TaxAmount>();
            _childTaxCodes = new ConcurrentDictionary<string, IEnumerable<TaxCode>>();
        }
        #endregion

        public IEnumerable<TaxAmount> TaxAmounts => _taxAmounts.Values;

        //Fields set in top frame
        public Project GetProject => _transaction.Project;

        #region Properties to Expose Data and Set Underlying Transaction -- Fields set in bottom frame

        public DateTime? Date
        {
            // Falls back to today's date, flagged UTC, when there is no transaction or the
            // transaction has no date.
            get => _transaction?.Date ?? DateTime.SpecifyKind(DateTime.Now.Date, DateTimeKind.Utc);
            // Drops the time of day and marks the kind UTC without converting, so 14:30 local time
            // on a day becomes midnight of that same day.
            set => _transaction.Date = value is DateTime time ? DateTime.SpecifyKind(time.Date, DateTimeKind.Utc) : value;
        }

        public DateTime? DatePaid
        {
            // Returns null when the schema hides DatePaid; otherwise a missing paid date falls
            // back to Date.
            get => ExecuteIfFieldVisibleForLocale(Schema.DatePaid, () => _transaction?.DatePaid?.Date ?? Date);
            // Any state other than IsPaid being true stores null, so the paid date only sticks
            // once the transaction is marked paid.
            set => _transaction.DatePaid = IsPaid != true ? null : value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : value;
        }

        public DateTime? DateDue
        {
            get => _transaction?.DueDate?.Date ?? Date;
            // Stored as null whenever the schema's DueDate field is absent or not visible.
            set => _transaction.DueDate = value.HasValue && IsFieldVisibleForLocale(Schema.DueDate) ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : (DateTime?)null;
        }

        public string Details
        {
            get => _transaction?.Details;
            set => _transaction.Details = !string.IsNullOrWhiteSpace(value) ? value : null;
        }

        /// <summary>
        /// Zero and null show as blank, or as "0.00" when the component is read-only.
        /// </summary>
        public string Gross => ToCurrencyString(_transaction?.Gross);

        public float GrossTax => _transaction?.GrossTax ?? DEFAULT_VALUE;

        public string Net
        {
            get => ToCurrencyString(_transaction?.Net);
            // Blank input sets 0 and unparsable text leaves Net unchanged: "" sets 0, "abc" keeps
            // the old value, and "12.5" sets 12.5.
            set => AssignNullableFloatFromString(value, parsed =>
            {
                if (parsed.HasValue)
                    _transaction.Net = parsed;
            });
        }

        public string Ref
        {
            get => _transaction?.Ref;
            set => _transaction.Ref = !string.IsNullOrWhiteSpace(value) ? value : null;
        }

        public string PayRef
        {
            get => _transaction?.PayRef;
            set => _transaction.PayRef = !string.IsNullOrWhiteSpace(value) ? value : null;
        }

        public bool? IsPaid
        {
            // Null when the schema's Paid field is absent or hidden.
            get => ExecuteIfFieldVisibleForLocale(Schema.Paid, () => _transaction?.IsPaid);
            set
            {
                _transaction.IsPaid = value;
                // Only an explicit false clears the payment details; null keeps them.
                if (_transaction.IsPaid.HasValue && _transaction.IsPaid != true)
                    ClearPaidLinkedValues();
            }

        }
        private void ClearPaidLinkedValues()
        {
            // The DatePaid setter stores null here whatever value it is given, because IsPaid no
            // longer reads as true.
            DatePaid = default;
            _transaction.BankAccount = null;
            ChequeNo = null;
            PayRef = null;
        }

        public string Prefix
        {
            get => _transaction?.Prefix;
            set => _transaction.Prefix = !string.IsNullOrWhiteSpace(value) ? value : null;
        }

        public string ChequeNo
        {
            get => _transaction?.ChequeNo;
            set => _transaction.ChequeNo = !string.IsNullOrWhiteSpace(value) ? value : null;
        }

        //Fields set in top frame
        public Account Account => _transaction?.Account;

        //Fields set in top frame
        public Division Department => _transaction?.Department;

        //Fields set in top frame
        public Project Project => _transaction?.Project;

        //Fields set in bottom frame
        public TaxCode TaxCode => _transaction.TaxCode;

        //Fields set in bottom frame
        public string TaxAmount1
        {
            // Shows the amount held in this slot; a slot that does not exist gives an empty
            // string.
            get => GetTaxAmount("TaxAmount1");
            // Blank input sets 0 and unparsable input is ignored. The setter only changes a slot
            // that SetTaxCodes already created.
            set => SetTaxAmount("TaxAmount1", ParseStringToFloat(value));
        }

        //Fields set in bottom frame
        public string TaxAmount2
        {
            get => GetTaxAmount("TaxAmount2");
            set => SetTaxAmount("TaxAmount2", ParseStringToFloat(value));
        }


        //Fields set in bottom frame
        public string TaxAmount3
        {
            get => GetTaxAmount("TaxAmount3");
            set => SetTaxAmount("TaxAmount3", ParseStringToFloat(value));
        }


        //Fields set in bottom frame
        public string TaxAmount4
        {
            get => GetTaxAmount("TaxAmount4");
            set => SetTaxAmount("TaxAmount4", ParseStringToFloat(value));
        }


        //Fields set in bottom frame
        public string TaxAmount5
        {
            get => GetTaxAmount("TaxAmount5");
            set => SetTaxAmount("TaxAmount5", ParseStringToFloat(value));
        }

        //Fields set in bottom frame
        public string ChildTaxCode1 => FetchTaxCode("TaxAmount1");

        //Fields set in bottom frame
        public string ChildTaxCode2 => FetchTaxCode("TaxAmount2");

        //Fields set in bottom frame
        public string ChildTaxCode3 => FetchTaxCode("TaxAmount3");

        //Fields set in bottom frame
        public string ChildTaxCode4 => FetchTaxCode("TaxAmount4");

        //Fields set in bottom frame
        public string ChildTaxCode5 => FetchTaxCode("TaxAmount5");
        #endregion

        #region LedgerTransaction View Component Logic

        /// <summary>
        /// Rebuilds the tax slots, which stay empty when TaxCode has no Id. When editable, each
        /// child of TaxCode gets a zero-amount slot in order, or TaxCode itself fills TaxAmount1 if
        /// it has no children, and then the slots are written back. When read-only, the
        /// transaction's stored amounts are copied into the slots by position and the transaction
        /// is left as it is.
        /// </summary>
        public async Task SetTaxCodes()
        {
            try
            {
                // Clearing first means codes from an earlier TaxCode never linger in later slots.
                ResetValues();
                if (!string.IsNullOrEmpty(TaxCode?.Id))
                {
                    if (!IsReadonly)
                    {
                        IEnumerable<TaxCode> childTaxCodes = await GetChildrenTaxCodes(TaxCode);
                        if (childTaxCodes.Any())
                        {
                            SetTaxCodesAndFields(DEFAULT_VALUE, childTaxCodes);
                        }
                        else
                        {
                            SetTaxCodesAndFields(DEFAULT_VALUE, new List<TaxCode> { TaxCode });
                        }
                        AssignTaxAmountsToTransaction();
                    }
                    else
                    {
                        var transactionTaxAmounts = _transaction?.TaxAmounts;
                        // Stored amounts are read by position, so entry i fills fieldNames[i].
                        for (int i = 0; i < transactionTaxAmounts.Count(); i++)
                        {
                            var taxAmount = transactionTaxAmounts.ElementAt(i);
                            AddOrUpdateTaxAmount(fieldNames[i], taxAmount.Amount, taxAmount.Code);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Changes only the amount of a slot that already exists and keeps its code. Does nothing
        /// when VAT is hidden or the value is null.
        /// </summary>
        private void SetTaxAmount(string taxAmountkey, float? taxAmount)
        {
            if (!VatFieldsAreHidden && taxAmount.HasValue)
            {
                var existingTaxAmount = ExtractTaxAmount(taxAmountkey);
                if (existingTaxAmount != null)
                    AddOrUpdateTaxAmount(taxAmountkey, taxAmount.Value, existingTaxAmount.Code);
                // A read-only component keeps edits in its own slots.
                if (!IsReadonly)
                    AssignTaxAmountsToTransaction();
            }
        }

        /// <summary>
        /// An empty slot map sets the transaction's TaxAmounts to null instead of leaving an empty
        /// collection.
        /// </summary>
        private void AssignTaxAmountsToTransaction() => _transaction.TaxAmounts = TaxAmounts is var taxAmounts && taxAmounts != null && taxAmounts.Any() ? TaxAmounts : null;

        /// <summary>
        /// Assigns codes to the fields based on the available tax codes.
        /// </summary>
        /// <param name="value">Value of the field</param>
        /// <param name="childrenTaxCodes">Available tax codes</param>
        private void SetTaxCodesAndFields(float value, IEnumerable<TaxCode> childrenTaxCodes)
        {
            for (int i = 0; i < childrenTaxCodes.Count(); i++)
            {
                AddOrUpdateTaxAmount(fieldNames[i], value, childrenTaxCodes.ElementAt(i));
            }
        }


        /// <summary>
        /// Resets all indexers
        /// </summary>
        private void ResetValues()
        {
            _taxAmounts.Clear();
            // After the Clear, none of these calls finds a slot, so none is recreated. Their only
            // effect, when editable and VAT is visible, is setting the transaction's TaxAmounts to
            // null.
            fieldNames.ForEach(fieldName => SetTaxAmount(fieldName, DEFAULT_VALUE));
        }


        /// <summary>
        /// Attempt to get set of tax codes from cache, otherwise use resourceService to acquire
        /// </summary>
        private async Task<IEnumerable<TaxCode>> GetChildrenTaxCodes(TaxCode parentTaxCode)
        {
            // On a hit, the cached full list is filtered for this parent. On a miss, all tax codes
            // are fetched, cached under this parent's Id and then filtered.
            if (_childTaxCodes.TryGetValue(parentTaxCode.Id, out var childTaxCodes))
            {
                return await Task.FromResult(childTaxCodes.GetChildTaxCodes(parentTaxCode));
            }
            else
            {
                var taxCodes = await _resourceService.GetTaxCodesAsync();
                _childTaxCodes.Add(parentTaxCode.Id, taxCodes);
                return taxCodes.GetChildTaxCodes(parentTaxCode);
            }
        }


        private void AddOrUpdateTaxAmount(string taxAmountkey, float amount, TaxCode code)
        {
            // With VAT hidden, no slot is created or changed.
            if (!VatFieldsAreHidden)
            {
                var taxAmount = new TaxAmount
                {
                    Code = code,
                    Amount = amount,
                };

                _taxAmounts.AddOrUpdateTaxAmount(taxAmountkey, taxAmount);
            }

        }

        /// <summary>
        /// 12.5 gives "12.50", while null or 0 gives "" when editable and "0.00" when read-only.
        /// The format follows the current culture.
        /// </summary>
        private string ToCurrencyString(float? currency) => currency.HasValue && !currency.Equals(DEFAULT_VALUE) ? $"{currency.Value:0.00}" : IsReadonly ? "0.00" : string.Empty;

        private void AssignNullableFloatFromString(string value, Action<float?> assignValue) => assignValue(ParseStringToFloat(value));

        /// <summary>
        /// There are three outcomes: null or whitespace gives 0, text that float.TryParse accepts
        /// gives its value, and anything else gives null so callers can skip the update.
        /// </summary>
        private float? ParseStringToFloat(string value) => string.IsNullOrWhiteSpace(value)
                                                                ? DEFAULT_VALUE
                                                                : float.TryParse(value, out var parsedValue)
                                                                    ? parsedValue
                                                                    : (float?)null;


        /// <summary>
        /// A missing slot gives an empty string; an existing amount, zero included, is formatted
        /// through ToCurrencyString.
        /// </summary>
        private string GetTaxAmount(string taxAmountKey) => ExtractTaxAmount(taxAmountKey)?.Amount is var amount && amount.HasValue ? ToCurrencyString(amount.Value) : string.Empty;

        private TaxCode GetTaxCode(string taxAmountKey) => ExtractTaxAmount(taxAmountKey)?.Code is var taxCode && taxCode != null ? taxCode : null;

        private TaxAmount ExtractTaxAmount(string taxAmountKey) => _taxAmounts.TryGetValue(taxAmountKey, out TaxAmount taxAmount) ? taxAmount : null;

        /// <summary>
        /// returns true if the vat schema is hidden from the Regional Schema.
        /// </summary>
        private bool VatFieldsAreHidden => _transaction is var transaction && transaction is null ? true : transaction.Schema?.VAT?.Visible is var isVisible && isVisible == true ? false : true;
        /// <summary>
        /// Builds a label from the translated VAT text followed by the slot's display code in
        /// brackets. It does so only when the VAT schema is visible, the code is non-blank and the
        /// code is taxable; otherwise it returns an empty string.
        /// </summary>
        private string FetchTaxCode(string taxAmountKey)
        {
            if (!VatFieldsAreHidden)
            {
                var taxCode = GetTaxCode(taxAmountKey);
                var code = taxCode?.DisplayValue;
                if (string.IsNullOrWhiteSpace(code) == false && taxCode.IsTaxable() == true)
                    return $"{_translationService.ToCurrentLanguage(TranslationKey.VAT).TrimEnd()} ({code})";
            }
            return string.Empty;
        }

        /// <summary>
        /// Fetches the default value of the element or the result of the specified action if the field is visible.
        /// </summary>
        /// <typeparam name="V">Type of element to return.</typeparam>
        /// <param name="field">Field to verify visibility on.</param>
        /// <param name="actionToRun">Action to run should the field be visible.</param>
        private V ExecuteIfFieldVisibleForLocale<V>(IFieldMetadata field, Func<V> actionToRun) => IsFieldVisibleForLocale(field) ? actionToRun() : default;
        /// <summary>
        /// A field missing from the schema counts as hidden, and so does one whose Visible value is
        /// null.
        /// </summary>
        private bool IsFieldVisibleForLocale(IFieldMetadata field) => field == null ? false : field.Visible == true;
        #endregion
    }
}
