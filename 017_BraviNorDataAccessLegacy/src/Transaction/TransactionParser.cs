/*
 * Turns the legacy activity JSON into current transactions. Deserialization runs the nested
 * converter on each item's payload, which picks the concrete payload class from the stored
 * TransactionType. Each item then gets a translator from the factory, chosen by the payload's
 * runtime class, and the translated transactions are gathered in input order. The work is
 * synchronous, and the returned task is already complete.
 */
using BraviNor.DataAccess.Legacy.Interfaces;
using BraviNor.DataAccess.Legacy.LegacyModel;
using BraviNor.DataAccess.Legacy.LegacyModel.Transaction;
using BraviNor.DataAccess.Legacy.Transaction.Translator;
using BraviNor.Model.Transaction;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LegacyTransactionType = BraviNor.DataAccess.Legacy.LegacyModel.Transaction.TransactionType;

namespace BraviNor.DataAccess.Legacy.Transaction
{
    /// <summary>
    /// Reads the legacy activity list, a JSON array of <see cref="ActivityItem{T}"/>, and translates
    /// each item through the translator its payload calls for.
    /// </summary>
    public class TransactionParser : ITransactionParser
    {
        /// <summary>
        /// Consulted once per activity item; it holds no per-parse state.
        /// </summary>
        private readonly ITranslatorFactory _translatorFactory;

        public TransactionParser()
            : this(new TranslatorFactory()) { }

        public TransactionParser(ITranslatorFactory translatorFactory)
        {
            _translatorFactory = translatorFactory ?? throw new ArgumentNullException(nameof(translatorFactory));
        }

        /// <summary>
        /// Malformed JSON throws. An item that cannot be translated, such as one without a known
        /// payload or in a state the current model refuses, is left out so that the others still
        /// come through.
        /// </summary>
        public Task<IEnumerable<TransactionBase>> ExtractFromJsonAsync(string legacyTransactionJson)
        {
            // Blank or whitespace input throws rather than giving an empty result.
            if (string.IsNullOrWhiteSpace(legacyTransactionJson))
            {
                throw new ArgumentNullException(nameof(legacyTransactionJson));
            }

            // The converter applies only where the declared type is exactly BaseLegacyTransaction,
            // which is the payload type argument here.
            var activities = JsonConvert.DeserializeObject<List<ActivityItem<BaseLegacyTransaction>>>(legacyTransactionJson, new LegacyPayloadConverter());
            var result = new List<TransactionBase>();
            // The JSON text "null" deserializes to a null list, which is treated as an empty one.
            foreach (var activity in activities ?? new List<ActivityItem<BaseLegacyTransaction>>())
            {
                try
                {
                    // A null payload from the converter reaches BuildTranslator, which throws for
                    // it, so the item is dropped by the catch below.
                    result.Add(_translatorFactory.BuildTranslator(activity).TranslateActivityItem(activity));
                }
                catch (Exception)
                {
                }
            }

            // Task.FromResult wraps a result that is already computed; no asynchronous work is
            // pending.
            return Task.FromResult<IEnumerable<TransactionBase>>(result);
        }

        /// <summary>
        /// The payload base type is abstract and each payload class fixes its TransactionType in
        /// its constructor, so the class is picked from the stored TransactionType (name or number)
        /// and then filled from the JSON. An unknown type gives no payload.
        /// </summary>
        private class LegacyPayloadConverter : JsonConverter
        {
            /// <summary>
            /// The lambda's argument is used only by SalesReceipt and PurchasePayment, whose
            /// constructors take the type. For example, SalesReceiptOnAccount builds new
            /// SalesReceipt(SalesReceiptOnAccount), while BankPayment and CashPayment both build a
            /// plain Payment.
            /// </summary>
            private static readonly Dictionary<LegacyTransactionType, Func<LegacyTransactionType, BaseLegacyTransaction>> _PayloadFactories =
                new Dictionary<LegacyTransactionType, Func<LegacyTransactionType, BaseLegacyTransaction>>
                {
                    { LegacyTransactionType.ImageOnly, type => new ImageOnly() },
                    { LegacyTransactionType.BankPayment, type => new Payment() },
                    { LegacyTransactionType.CashPayment, type => new Payment() },
                    { LegacyTransactionType.CreditCardPayment, type => new Payment() },
                    { LegacyTransactionType.VP, type => new Payment() },
                    { LegacyTransactionType.BankReceipt, type => new Receipt() },
                    { LegacyTransactionType.CashReceipt, type => new Receipt() },
                    { LegacyTransactionType.CreditCardReceipt, type => new Receipt() },
                    { LegacyTransactionType.VR, type => new Receipt() },
                    { LegacyTransactionType.SalesInvoice, type => new SalesInvoiceSRA() },
                    { LegacyTransactionType.SIR, type => new SalesInvoiceSRA() },
                    { LegacyTransactionType.SalesReceipt, type => new SalesReceipt(type) },
                    { LegacyTransactionType.SalesReceiptOnAccount, type => new SalesReceipt(type) },
                    { LegacyTransactionType.PurchaseInvoice, type => new PurchaseInvoicePPA() },
                    { LegacyTransactionType.PIP, type => new PurchaseInvoicePPA() },
                    { LegacyTransactionType.PurchasePayment, type => new PurchasePayment(type) },
                    { LegacyTransactionType.PurchasePaymentOnAccount, type => new PurchasePayment(type) }
                };

            public override bool CanConvert(Type objectType)
            {
                // This is an exact match, so the concrete payload classes do not come back into
                // this converter when Populate fills them.
                return objectType == typeof(BaseLegacyTransaction);
            }

            /// <summary>
            /// With writing off, the serializer never calls WriteJson.
            /// </summary>
            public override bool CanWrite => false;

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }

                // Buffering the object lets TransactionType be read before the class is picked,
                // wherever it appears among the properties.
                var json = JObject.Load(reader);
                // The property name matches in any case. A missing property gives null, which
                // TryParse rejects.
                var storedType = (string)json.GetValue(nameof(BaseLegacyTransaction.TransactionType), StringComparison.OrdinalIgnoreCase);
                // TryParse also accepts a number string. An undefined number such as "99" parses,
                // but it has no factory entry, so it still gives null.
                if (!Enum.TryParse(storedType, out LegacyTransactionType type) || !_PayloadFactories.TryGetValue(type, out var createPayload))
                {
                    return null;
                }

                var payload = createPayload(type);
                // A fresh reader over the buffered object fills the new instance with the same
                // serializer settings.
                serializer.Populate(json.CreateReader(), payload);
                return payload;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // This is unreachable through the serializer because CanWrite is false.
                throw new NotSupportedException();
            }
        }
    }
}
