/*
 * Describes one region's capture configuration read from JSON: a region code, delimiter, version,
 * one entry per transaction type with its field rules and account or bank filters, menu items and
 * default-currency flags. Json.NET builds each nested type through its [JsonConstructor], whose
 * lower-case parameter names line up with the JSON keys, and the constructors turn raw strings
 * into enums or validated objects as they run. A bad value throws during loading, and the outer
 * constructor wraps it in one ApplicationException. Afterwards GetTransaction picks an entry by
 * type, and its filters test Account and BankAccount resources through IsSatisfiedBy.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using BraviNor.Common.ExtensionMethods;
using BraviNor.Model.Language;
using BraviNor.Model.Resource;
using BraviNor.Model.Transaction;

namespace BraviNor.Model.Schema
{
    public class RegionalSchema
    {
        /// <summary>
        /// Schema entry for one transaction type: whether it is visible, the transaction type names
        /// it lists, the bank and account filters that limit selectable accounts, and the field
        /// rules.
        /// </summary>
        public class Transaction
        {
            /// <summary>
            /// BankFilters stays null when the input is null or empty. Otherwise it is parsed
            /// eagerly with ToList, so an unknown bank type throws here instead of on first use.
            /// Account filters and fields are kept as given.
            /// </summary>
            public Transaction(TransactionType transactionType, IEnumerable<string> transactiontypes,
                bool visible,
                IEnumerable<string> banktypefilters, IEnumerable<AccountFilter> nominalaccountfilters, IEnumerable<TransactionField> fields)
            {
                Type = transactionType;
                TransactionTypes = transactiontypes;
                Visible = visible;
                if (banktypefilters != null && banktypefilters.Any())
                {
                    BankFilters = ParseBankFilters(banktypefilters).ToList();
                }
                AccountFilters = nominalaccountfilters;
                Fields = fields;
            }

            /// <summary>
            /// The JSON gives the type as display text, for example "Supplier Invoice", which is
            /// mapped to the enum before the main constructor runs; unknown text throws.
            /// </summary>
            [JsonConstructor]
            public Transaction(string capturetransactiontype, IEnumerable<string> transactiontypes,
                bool visible, IEnumerable<string> banktypefilters, IEnumerable<AccountFilter> nominalaccountfilters, IEnumerable<TransactionField> fields)
                : this(ParseCaptureTransactionType(capturetransactiontype), transactiontypes, visible, banktypefilters, nominalaccountfilters, fields)
            {
            }

            /// <summary>
            /// Type names exactly as they appear in schema JSON; note that the image-only type is
            /// written "Transactions".
            /// </summary>
            private static class SchemaTransactionType {
                public const string ImageOnly = "Transactions";
                public const string Expense = "Expense";
                public const string Income = "Income";
                public const string CustomerInvoice = "Customer Invoice";
                public const string CustomerReceipt = "Customer Receipt";
                public const string SupplierInvoice = "Supplier Invoice";
                public const string SupplierPayment = "Supplier Payment";
            }

            /// <summary>
            /// Built once on first use and shared by all instances. It uses the default string
            /// comparer, so keys must match exactly, including case and spacing: "Customer Invoice"
            /// maps, "customer invoice" does not.
            /// </summary>
            private static Lazy<Dictionary<string, TransactionType>> _CaptureTransactionTypeMap = new Lazy<Dictionary<string, TransactionType>>(() => 
                new Dictionary<string, TransactionType> {
                    { SchemaTransactionType.Expense, TransactionType.Expense },
                    { SchemaTransactionType.CustomerInvoice, TransactionType.CustomerInvoice },
                    { SchemaTransactionType.CustomerReceipt, TransactionType.CustomerReceipt },
                    { SchemaTransactionType.ImageOnly, TransactionType.ImageOnly },
                    { SchemaTransactionType.Income, TransactionType.Income },
                    { SchemaTransactionType.SupplierInvoice, TransactionType.SupplierInvoice },
                    { SchemaTransactionType.SupplierPayment, TransactionType.SupplierPayment }
            });

            /// <summary>
            /// Null, blank or unmapped text throws ApplicationException, so every entry in a loaded
            /// schema carries a known type.
            /// </summary>
            private static TransactionType ParseCaptureTransactionType(string schemaTransactionType)
            {
                if (!string.IsNullOrWhiteSpace(schemaTransactionType) && _CaptureTransactionTypeMap.Value.ContainsKey(schemaTransactionType))
                {
                    return _CaptureTransactionTypeMap.Value[schemaTransactionType];
                }
                else
                {
                    throw new ApplicationException($"Failed to parse capture schema transaction type : '{schemaTransactionType}'");
                }
            }

            /// <summary>
            /// Lazy iterator that skips blank entries; each remaining name becomes a BankFilter,
            /// which throws for a type it cannot parse.
            /// </summary>
            private static IEnumerable<BankFilter> ParseBankFilters(IEnumerable<string> jsonFilters)
            {
                foreach (var filter in jsonFilters)
                {
                    if (!string.IsNullOrWhiteSpace(filter))
                    {
                        yield return new BankFilter(filter);
                    }
                }
            }

            /// <summary>
            /// Unique across a loaded RegionalSchema: ValidateAndAssignTransactions requires each
            /// TransactionType value exactly once.
            /// </summary>
            public TransactionType Type { get; private set; }
            public IEnumerable<string> TransactionTypes { get; private set; }
            public bool Visible { get; private set; }
            public IEnumerable<AccountFilter> AccountFilters { get; private set; }
            /// <summary>
            /// Null when the schema gave no bank type filters.
            /// </summary>
            public IEnumerable<BankFilter> BankFilters { get; private set; }
            public IEnumerable<TransactionField> Fields { get; private set; }
            public override string ToString()
            {
                return $"{Type.ToString()} : ({this.GetType().ToString()})";
            }
        }
        /// <summary>
        /// Rules for one input field of a transaction: display format, whether it is required,
        /// maximum length, visibility and an optional translation key for its label.
        /// </summary>
        public class TransactionField : IFieldMetadata
        {
            public TransactionField(string format, bool isrequired, int maxlength, TransactionFieldName name, bool visible,
                TranslationKey? displayNameKey = null)
            {
                Format = format;
                IsRequired = isrequired;
                MaxLength = maxlength;
                Name = name;
                Visible = visible;
                DisplayNameKey = displayNameKey;
            }

            /// <summary>
            /// Converts the JSON strings for the field name and label key before delegating. A bad
            /// name throws, while a bad or missing label key quietly becomes null.
            /// </summary>
            [JsonConstructor]
            public TransactionField(string format, bool isrequired, int maxlength, string name, bool visible, string displaynameid)
                : this(format, isrequired, maxlength, ParseFieldName(name), visible, ParseDisplayNameKey(displaynameid))
            {
            }

            /// <summary>
            /// The schema word "Nominal" is mapped to Account first. Other names go through
            /// Enum.TryParse, which is case-sensitive and also accepts numeric strings. Any name
            /// that fails to parse throws. The name must not be null.
            /// </summary>
            private static TransactionFieldName ParseFieldName(string name)
            {
                if (name.Equals("Nominal", StringComparison.InvariantCulture))
                {
                    return TransactionFieldName.Account;
                }
                else if (Enum.TryParse<TransactionFieldName>(name, out TransactionFieldName fieldName))
                {
                    return fieldName;
                }
                else
                {
                    throw new ApplicationException($"Invalid field name : '{name}'");
                }
            }

            /// <summary>
            /// Returns null instead of throwing when displaynameid is null or not a TranslationKey
            /// member, so fields may have no label key.
            /// </summary>
            private static TranslationKey? ParseDisplayNameKey(string displaynameid)
            {
                return Enum.TryParse<TranslationKey>(displaynameid, out TranslationKey nameKey)
                        ? (TranslationKey?)nameKey
                        : null;
            }

            public string Format { get; private set; }
            public bool IsRequired { get; private set; }
            public int MaxLength { get; private set; }
            public TransactionFieldName Name { get; private set; }
            public bool Visible { get; private set; }
            public TranslationKey? DisplayNameKey { get; private set; }

            public override string ToString()
            {
                return $"{Name} : {this.GetType().FullName}";
            }
        }
        /// <summary>
        /// A menu entry whose name must parse as a TranslationKey, otherwise construction throws;
        /// locale, url and visibility are stored unchecked.
        /// </summary>
        public class MenuItem
        {
            [JsonConstructor]
            public MenuItem(string name, bool visible, string url, string locale)
            {
                if (!Enum.TryParse<TranslationKey>(name, out TranslationKey key))
                {
                    throw new ApplicationException($"Invalid MenuItem name : '{name}'");
                }
                Locale = locale;
                Name = key;
                Visible = visible;
                Url = url;
            }
            public string Locale { get; private set; }
            public TranslationKey Name { get; private set; }
            public string Url { get; private set; }
            public bool Visible { get; private set; }
        }
        /// <summary>
        /// Four flags read from name/value pairs in the schema, each saying whether a resource kind
        /// is filtered by the company's default currency.
        /// </summary>
        public class CurrencyFilters 
        {
            /// <summary>
            /// Takes the first filter whose Name equals the requested one (ordinal,
            /// case-sensitive). It returns false when the list is null or no filter matches. Each
            /// filter needs a non-null Name.
            /// </summary>
            private bool GetFilterValueByName(IEnumerable<CurrencyFilter> filters, string name) 
                => filters?.FirstOrDefault((CurrencyFilter filter) => filter.Name.Equals(name))?.Value ?? false;
            public class CurrencyFilter
            {
                [JsonProperty("name")]
                public string Name { get; set; }
                [JsonProperty("value")]
                public bool Value { get; set; }
            }
            /// <summary>
            /// Names expected in the JSON; the account flag is keyed "NominalAccount", not
            /// "Account".
            /// </summary>
            public static class FilterName 
            {
                public const string Account = "NominalAccount";
                public const string BankAccount = "BankAccount";
                public const string Customer = "Customer";
                public const string Supplier = "Supplier";
            }
            /// <summary>
            /// Example: filters [{NominalAccount, true}, {Customer, false}] give Account true and
            /// the other three false, because missing names default to false.
            /// </summary>
            public CurrencyFilters(IEnumerable<CurrencyFilter> filters) 
            {
                Account = this.GetFilterValueByName(filters, FilterName.Account);
                BankAccount = this.GetFilterValueByName(filters, FilterName.BankAccount);
                Customer = this.GetFilterValueByName(filters, FilterName.Customer);
                Supplier = this.GetFilterValueByName(filters, FilterName.Supplier);
            }
            public bool Account { get; private set; }
            public bool BankAccount { get; private set; }
            public bool Customer { get; private set; }
            public bool Supplier { get; private set; }
        }
        /// <summary>
        /// Regular-expression test applied to one named public property of Account, used to
        /// restrict which accounts a transaction offers.
        /// </summary>
        public class AccountFilter
        {
            /// <summary>
            /// Process-wide cache of reflected Account properties keyed by name, shared by every
            /// filter; the concurrent dictionary tolerates parallel lookups.
            /// </summary>
            private static Lazy<ConcurrentDictionary<string, PropertyInfo>> _PropertyInfoCache = new Lazy<ConcurrentDictionary<string, PropertyInfo>>(() => new ConcurrentDictionary<string, PropertyInfo>());
            /// <summary>
            /// Resolves a public property of Account by exact, case-sensitive name, caches it and
            /// returns it. An unknown name throws ApplicationException. Two threads may both
            /// reflect the same name; TryAdd keeps the first, and both read the cached value
            /// afterwards.
            /// </summary>
            private static PropertyInfo GetPropertyInfo(string propertyName)
            {
                if (!_PropertyInfoCache.Value.ContainsKey(propertyName))
                {
                    var accountFilterPropertyInfo = typeof(Account).GetProperty(propertyName);
                    if (accountFilterPropertyInfo == null)
                    {
                        throw new ApplicationException($"Invalid schema Account filter property.  '{propertyName}' is not defined");
                    }
                    else
                    {
                        _PropertyInfoCache.Value.TryAdd(propertyName, accountFilterPropertyInfo);
                    }
                }
                return _PropertyInfoCache.Value[propertyName];
            }

            /// <summary>
            /// Ensures that a Regular Expression 'Pattern' can be evaluated against a valid property 
            /// of the <see cref="Account"/> resource class.
            /// </summary>
            /// <param name="propertyName">The name of the <see cref="Account"/> resource class property to be evaluated.</param>
            /// <param name="pattern">The Regular Expression expected to satisfy (or not) the property value of a candidate account instance.</param>
            [JsonConstructor]
            public AccountFilter(string propertyName, string pattern)
            {
                // Both values are required; a null, empty or whitespace-only value throws
                // ArgumentException.
                if (string.IsNullOrWhiteSpace(propertyName))
                {
                    throw new ArgumentException($"AccountFilter 'PropertyName' must be supplied", nameof(propertyName));
                }
                if (string.IsNullOrWhiteSpace(pattern))
                {
                    throw new ArgumentException($"AccountFilter 'Pattern' must be supplied", nameof(pattern));
                }
                PropertyName = propertyName.Trim();
                // The result is discarded; the call is here so an unknown property name throws
                // while the schema loads and the property is already cached for IsSatisfiedBy.
                GetPropertyInfo(PropertyName);
                // The pattern is only trimmed, not compiled, so an invalid regular expression
                // surfaces as an exception from IsSatisfiedBy rather than here.
                Pattern = pattern.Trim();
            }

            public string PropertyName { get; private set; }
            public string Pattern { get; private set; }

            /// <summary>
            /// Is the supplied <paramref name="account"/> satisfied by this regional schema account filter.
            /// </summary>
            /// <param name="account">Censused account resurce</param>
            /// <returns>If the supplied <paramref name="account"/> is satisfied</returns>
            public bool IsSatisfiedBy(Account account)
            {
                // Because the property comes from Account, a BankAccount instance also works here.
                var value = GetPropertyInfo(PropertyName).GetValue(account);
                // A null property value never matches. Otherwise the value's ToString text is
                // searched without anchoring: pattern "^4" matches Code "4000", but pattern "4"
                // also matches "1400".
                return value != null && Regex.IsMatch(value.ToString(), Pattern);
            }
        }
        /// <summary>
        /// Limits a transaction's bank accounts to one BankAccount.BankAccountType.
        /// </summary>
        public class BankFilter
        {
            /// <summary>
            /// Verifies that the supplied <paramref name="type"/> name represents an actual <see cref="BankAccount.BankAccountType"/>
            /// that can be used as a schema bank account filter.
            /// </summary>
            /// <param name="type">The BankAccountType name as <see cref="string"/></param>
            [JsonConstructor]
            public BankFilter(string type)
            {
                // Null or blank throws ArgumentNullException. Otherwise the trimmed text must
                // parse as a BankAccountType member name such as "CreditCard", case-sensitively. A
                // numeric string also parses, for example "2" gives Cash.
                if (string.IsNullOrWhiteSpace(type))
                {
                    throw new ArgumentNullException(nameof(type));
                }
                else if (!Enum.TryParse<BankAccount.BankAccountType>(type?.Trim(), out BankAccount.BankAccountType bankAccountType))
                {
                    throw new ApplicationException($"Invalid schema BankAccount filter.  The type '{type.Trim()}' is not defined");
                }
                else
                {
                    Type = bankAccountType;
                }
            }

            /// <summary>
            /// The bank account type filter.
            /// </summary>
            public BankAccount.BankAccountType Type { get; private set; }
            
            /// <summary>
            /// Evaluate if the <paramref name="bankAccount"/> is a member of this filter type.
            /// </summary>
            /// <param name="bankAccount">The <see cref="BankAccount.Type"/> to evaluate.</param>
            /// <returns><b>True</b> if the <see cref="BankAccount.Type"/> is members of this filter <see cref="Type"/>, <b>False</b> if it is not</returns>
            public bool IsSatisfiedBy(BankAccount bankAccount)
            {
                // An account with no type never satisfies any bank filter.
                return bankAccount.Type.HasValue
                    ? bankAccount.Type.Value == Type
                    : false;
            }
        }
        /// <summary>
        /// Read-only view of a field's rules, returned by TransactionSchema's named field
        /// accessors.
        /// </summary>
        public interface IFieldMetadata
        {
            TransactionFieldName Name { get; }
            bool Visible { get; }
            bool IsRequired { get; }
            TranslationKey? DisplayNameKey { get; }
        }

        /// <summary>
        /// Validation order: region, then transactions, menu items and currency filters. Any
        /// exception, including those thrown by the validators, is rethrown as ApplicationException
        /// with the original kept as InnerException.
        /// </summary>
        [JsonConstructor]
        public RegionalSchema(string locale, string version, string delimiter,
            IEnumerable<Transaction> capturetransactions,
            IEnumerable<MenuItem> menuitems,
            IEnumerable<CurrencyFilters.CurrencyFilter> filterbydefaultcurrency)
        {
            try
            {
                this.ValidateAndAssignRegion(locale);
                this.Delimiter = delimiter;
                this.Version = version;
                this.ValidateAndAssignTransactions(capturetransactions);
                this.ValidateAndAssignMenuItems(menuitems);
                this.ValidateAndAssignCurrencyFilters(filterbydefaultcurrency);
            }
            catch (System.Exception ex) 
            {
                throw new ApplicationException($"Failed to instantiate {nameof(RegionalSchema)}", ex);
            }
        }

        /// <summary>
        /// Upper-cased part of the culture name after the first hyphen; see
        /// ValidateAndAssignRegion.
        /// </summary>
        public string Region { get; private set; }
        public string Delimiter { get; private set; }
        public string Version { get; private set; }
        public IEnumerable<Transaction> Transactions { get; private set; }
        public IEnumerable<MenuItem> MenuItems { get; private set; }
        /// <summary>
        /// Built from the filterbydefaultcurrency pairs; flags absent from the JSON are false.
        /// </summary>
        public CurrencyFilters DefaultCurrencyFilters { get; private set; }

        /// <summary>
        /// Retrieves the <see cref="Transaction"/> schema metadata, or throws an exception if it
        /// is not found.
        /// </summary>
        /// <param name="type">The transaction type</param>
        /// <returns></returns>
        public Transaction GetTransaction(TransactionType type) 
            => Transactions.FirstOrDefault(txn => txn.Type == type)
            ?? throw new ApplicationException($"No schema metadata found for transaction type '{type}'");

        /// <summary>
        /// Shows the region code and the full type name.
        /// </summary>
        public override string ToString()
        {
            return $"{this.Region} : {this.GetType().FullName}";
        }

        #region Private Methods

        /// <summary>
        /// The locale must name a culture known to .NET, otherwise GetCultureInfo throws. Examples:
        /// "en-GB" gives "GB"; "en" has no hyphen, so IndexOf returns -1, Substring(0) keeps the
        /// whole name and the result is "EN"; "zh-Hans-CN" gives "HANS-CN". ToUpper follows the
        /// current culture.
        /// </summary>
        private void ValidateAndAssignRegion(string locale)
        {
            if (string.IsNullOrWhiteSpace(locale))
            {
                throw new ArgumentNullException(nameof(locale));
            }
            var cultureInfo = CultureInfo.ReadOnly(CultureInfo.GetCultureInfo(locale));
            this.Region = cultureInfo.Name.Substring(cultureInfo.Name.IndexOf('-') + 1).ToUpper();
        }

        /// <summary>
        /// The whole transactions collection is counted once for each TransactionType value.
        /// </summary>
        private void ValidateAndAssignTransactions(IEnumerable<Transaction> transactions)
        {
            if (transactions == null)
            {
                throw new ArgumentNullException(nameof(transactions));
            }
            // For each TransactionType value, exactly one entry must carry it. A missing type or a
            // duplicate throws ArgumentException, so GetTransaction cannot fail on a defined type
            // once loading succeeds.
            Enum.GetValues(typeof(TransactionType)).Cast<TransactionType>().ForEach(definedType => {
                if (transactions.Count(txn => txn.Type == definedType) != 1) 
                {
                        throw new ArgumentException($"Expected exactly one schema transaction of type : {definedType}");
                }
            });
            Transactions = transactions;
        }

        /// <summary>
        /// At least one menu item is required; the items were already validated by their own
        /// constructors.
        /// </summary>
        private void ValidateAndAssignMenuItems(IEnumerable<MenuItem> menuItems)
        {
            if (menuItems == null || !menuItems.Any())
            {
                throw new ArgumentException($"{nameof(MenuItems)} must be provided");
            }
            this.MenuItems = menuItems;
        }

        /// <summary>
        /// Only the presence of pairs is checked. Pairs whose names match none of the four filter
        /// names are ignored and leave every flag false.
        /// </summary>
        private void ValidateAndAssignCurrencyFilters(IEnumerable<CurrencyFilters.CurrencyFilter> currencyFilters)
        {
            if (currencyFilters == null || !currencyFilters.Any())
            {
                throw new ArgumentException($"{nameof(CurrencyFilters)} must be provided");
            }
            this.DefaultCurrencyFilters = new CurrencyFilters(currencyFilters);
        }

        #endregion
    }
}
