/*
 * Checks the rules enforced while a regional schema is deserialised. Each test parses the embedded
 * GB schema into a JObject, makes one edit that breaks a rule or sets filters, and deserialises
 * the edited text with JsonConvert. Broken schemas must throw an ApplicationException. Valid edits
 * are read back through RegionalSchema and a TransactionSchema built from it.
 */
using System;
using System.IO;
using System.Linq;
using BraviNor.Localization;
using BraviNor.Model.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BraviNor.Tests.Part021
{
    public class RegionalSchemaTests
    {
        private static JObject RegionalJson()
        {
            // The resource is looked up in the assembly that holds SchemaReader, by its
            // namespace-qualified name. If the name is not found, GetManifestResourceStream gives
            // null and the StreamReader constructor throws.
            using (var stream = typeof(SchemaReader).Assembly.GetManifestResourceStream("BraviNor.Localization.Schemas.GB.json"))
            using (var reader = new StreamReader(stream))
            {
                return JObject.Parse(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// Gives an entry of the capturetransactions array; the cast throws if that entry is not a
        /// JSON object.
        /// </summary>
        private static JObject Transaction(JObject schema, int index) => (JObject)schema["capturetransactions"][index];

        [Theory]
        [InlineData("no locale")]
        [InlineData("a transaction type missing")]
        [InlineData("a transaction type twice")]
        [InlineData("unknown transaction type")]
        [InlineData("unknown field name")]
        [InlineData("unknown menu item")]
        [InlineData("no menu items")]
        [InlineData("no currency filters")]
        [InlineData("unknown bank type filter")]
        [InlineData("unknown account filter property")]
        public void Load_RejectsASchemaThatBreaksItsRules(string fault)
        {
            var schema = RegionalJson();
            // Each case changes one thing in an otherwise valid schema, so the exception can only
            // come from that rule. Remove() takes entry 2 out of its array, so its type goes
            // missing, and the appended copy of entry 1 makes its type appear twice.
            switch (fault)
            {
                case "no locale": schema.Remove("locale"); break;
                case "a transaction type missing": Transaction(schema, 2).Remove(); break;
                case "a transaction type twice": ((JArray)schema["capturetransactions"]).Add(Transaction(schema, 1).DeepClone()); break;
                case "unknown transaction type": Transaction(schema, 1)["capturetransactiontype"] = "Refund"; break;
                case "unknown field name": Transaction(schema, 1)["fields"][0]["name"] = "Amount"; break;
                case "unknown menu item": schema["menuitems"][0]["name"] = "Home"; break;
                case "no menu items": schema["menuitems"] = new JArray(); break;
                case "no currency filters": schema["filterbydefaultcurrency"] = new JArray(); break;
                case "unknown bank type filter": Transaction(schema, 1)["banktypefilters"] = new JArray("Savings"); break;
                case "unknown account filter property": Transaction(schema, 1)["nominalaccountfilters"] = JArray.Parse("[{\"propertyName\":\"Colour\",\"pattern\":\"^4\"}]"); break;
            }

            // ThrowsAny also accepts subclasses of ApplicationException.
            Assert.ThrowsAny<ApplicationException>(() => JsonConvert.DeserializeObject<RegionalSchema>(schema.ToString()));
        }

        [Fact]
        public void Load_ReadsFiltersAndDisplayNames()
        {
            var schema = RegionalJson();
            // The list holds "Cash" and a blank string, and Assert.Single below expects one
            // filter, so the blank entry is dropped.
            Transaction(schema, 1)["banktypefilters"] = new JArray("Cash", " ");
            Transaction(schema, 1)["nominalaccountfilters"] = JArray.Parse("[{\"propertyName\":\"Code\",\"pattern\":\"^4\"}]");
            // The assertions below expect this second entry to turn on the bank-account currency
            // filter while the account one stays false.
            schema["filterbydefaultcurrency"][1]["value"] = true;

            var regional = JsonConvert.DeserializeObject<RegionalSchema>(schema.ToString());
            var expense = regional.GetTransaction(BraviNor.Model.Transaction.TransactionType.Expense);

            Assert.Equal("GB", regional.Region);
            Assert.True(regional.DefaultCurrencyFilters.BankAccount);
            Assert.False(regional.DefaultCurrencyFilters.Account);
            Assert.Single(expense.BankFilters);
            // The filter matches Code against "^4". "4000" passes, while "1400" contains a 4 but
            // not at the start and fails, so the pattern is anchored.
            Assert.True(expense.AccountFilters.Single().IsSatisfiedBy(new BraviNor.Model.Resource.Account { Code = "4000" }));
            Assert.False(expense.AccountFilters.Single().IsSatisfiedBy(new BraviNor.Model.Resource.Account { Code = "1400" }));
            // The display key comes from a TransactionSchema built from the region's delimiter and
            // the expense entry.
            Assert.Equal(BraviNor.Model.Language.TranslationKey.expensenominal, new TransactionSchema(regional.Delimiter, expense).Account.DisplayNameKey);
        }
    }
}
