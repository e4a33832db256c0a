/*
 * Tests a schema-driven validator and a resource provider that validates entities before passing
 * them to an inner store. StoreProvider keeps whatever it is given, counts how often settings are
 * read, and answers Setting queries with a Contract JSON that maps entity names to schema ids.
 * SchemaService returns schemas from a dictionary by id. Each test starts from a fresh rule set
 * from Schema() and a passing entity from Valid(), then breaks one field or wires the provider
 * over the store, and asserts on the results and side effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RalreTia.Components;
using RalreTia.Components.ExpiringConcurrentCache;
using RalreTia.Components.Validation.DynamicSchema;
using RalreTia.Components.Validation.Exceptions;
using RalreTia.Components.Validation.Providers;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Model.MetaData;
using RalreTia.Services.Schema;
using Xunit;

namespace BraviNor.Tests.Part004
{
    /// <summary>
    /// Gives the schema key "expense.amount.currency" a member of a member to reach, so nested
    /// rules get checked.
    /// </summary>
    public class Money
    {
        public string Currency { get; set; }
    }

    /// <summary>
    /// Paid and Total are typed object so tests can assign strings and break the boolean and number
    /// type rules.
    /// </summary>
    public class Expense : ModelBase
    {
        public string Reference { get; set; }
        public object Paid { get; set; }
        public string Date { get; set; }
        public List<string> Tags { get; set; }
        public Money Amount { get; set; }
        public Guid? ExternalId { get; set; }
        public object Total { get; set; }
    }

    /// <summary>Inner store of the validating provider: keeps what it is given, serves a contract setting.</summary>
    internal class StoreProvider : IResourceProvider
    {
        /// <summary>
        /// Every entity passed to AddAsync or UpdateAsync lands here, whether or not the caller
        /// validated it.
        /// </summary>
        public List<ModelBase> Saved = new List<ModelBase>();
        /// <summary>
        /// Only this list feeds entity reads; Saved never does.
        /// </summary>
        public List<Expense> Stored = new List<Expense>();
        /// <summary>
        /// Single-quoted JSON, which Newtonsoft.Json parses; "expense" maps to the schema id
        /// registered in the provider test, and a test swaps in unparsable text.
        /// </summary>
        public string Contract = "{ 'expense': 'expense-schema', 'default': 'other' }";
        /// <summary>
        /// Incremented once per Setting query, so a test can check how often the contract is
        /// fetched.
        /// </summary>
        public int SettingReads;

        public Task<IEnumerable<T>> AddAsync<T>(IAuthenticationProvider auth, IEnumerable<T> entities, QueryOptions options, CancellationToken ct) where T : ModelBase, new()
        {
            Saved.AddRange(entities);
            // ToList hands back a new list, separate from the caller's sequence.
            return Task.FromResult(entities.ToList().AsEnumerable());
        }

        /// <summary>
        /// Updates take the same path as adds, so they are also recorded in Saved.
        /// </summary>
        public Task<IEnumerable<T>> UpdateAsync<T>(IAuthenticationProvider auth, IEnumerable<T> entities, string id, QueryOptions options, CancellationToken ct) where T : ModelBase, new() => AddAsync(auth, entities, options, ct);

        public Task<IEnumerable<T>> GetAllAsync<T>(IAuthenticationProvider auth, QueryOptions options, CancellationToken ct) where T : ModelBase, new()
        {
            // Setting queries are answered from Contract and every other type from Stored; Cast<T>
            // throws if the stored items are not a T.
            if (typeof(T) == typeof(Setting))
            {
                SettingReads++;
                return Task.FromResult(new[] { new Setting { Name = "Contract", Value = Contract } }.Cast<T>());
            }
            return Task.FromResult(Stored.Cast<T>());
        }

        /// <summary>
        /// First throws InvalidOperationException when no stored entity has the id.
        /// </summary>
        public Task<T> GetAsync<T>(IAuthenticationProvider auth, string id, QueryOptions options, CancellationToken ct) where T : ModelBase, new() => Task.FromResult(Stored.Cast<T>().First(e => e.Id == id));
        public Task DeleteAsync<T>(IAuthenticationProvider auth, IEnumerable<T> entities, string id, QueryOptions options, CancellationToken ct) where T : ModelBase, new() => Task.CompletedTask;
        public Task<bool> IsAuthorised<T>(IAuthenticationProvider auth, CancellationToken ct) => Task.FromResult(true);
        public Task<T> GetMetaDataAsync<T>(IAuthenticationProvider auth, QueryOptions options, CancellationToken ct) where T : BaseMetaData, new() => Task.FromResult(new T());
        public void Dispose() { }
    }

    internal class SchemaService : ISchemaService
    {
        public Dictionary<string, IDictionary<string, JToken>> Schemas = new Dictionary<string, IDictionary<string, JToken>>();
        /// <summary>
        /// A null id is looked up as the empty key, and an unregistered id yields null instead of
        /// throwing, which is what the no-schema test depends on.
        /// </summary>
        public Task<IDictionary<string, JToken>> GetSchemaAsync(string schemaId = null) => Task.FromResult(Schemas.TryGetValue(schemaId ?? "", out var s) ? s : null);
        public void Initialise(IConfigurationProvider configProvider, bool force = false) { }
        public void Initialise(string jsonConfig) { }
    }

    public class ValidationTests
    {
        /// <summary>
        /// Keys are "entity.property" paths; the Tags rules apply to each string in the list, with
        /// minItems and maxItems bounding the count.
        /// </summary>
        private static IDictionary<string, JToken> Schema() => new Dictionary<string, JToken>
        {
            ["expense.reference"] = JObject.Parse("{ 'type': 'string', 'isRequired': true, 'maxLength': 8, 'pattern': '^[A-Z0-9-]+$' }"),
            ["expense.paid"] = JObject.Parse("{ 'type': 'boolean' }"),
            ["expense.date"] = JObject.Parse("{ 'type': 'string', 'format': 'date' }"),
            ["expense.tags"] = JObject.Parse("{ 'type': 'string', 'minItems': 1, 'maxItems': 2, 'maxLength': 5 }"),
            ["expense.amount.currency"] = JObject.Parse("{ 'type': 'string', 'isRequired': true, 'pattern': '^[A-Z]{3}$' }"),
            ["expense.schema"] = JObject.Parse("{ 'type': 'string' }"),
            ["expense.total"] = JObject.Parse("{ 'type': 'number' }")
        };

        /// <summary>
        /// Passes every rule: "INV-1" is 5 characters of capitals, digits and a hyphen; the one tag
        /// is 4 characters; "GBP" is three capitals; Total is a double.
        /// </summary>
        private static Expense Valid() => new Expense
        {
            Id = "e1",
            Reference = "INV-1",
            Paid = true,
            Date = "2024-03-01",
            Tags = new List<string> { "fuel" },
            Amount = new Money { Currency = "GBP" },
            ExternalId = Guid.NewGuid(),
            Total = 12.5
        };

        // --- jobs ---

        [Fact]
        public void Validator_AcceptsAnEntityThatMeetsItsSchema()
        {
            Assert.True(new Validator(Schema()).ValidateContract(Valid(), out ValidationResult result));
            Assert.Empty(result);
        }

        [Fact]
        public async Task ValidatingProvider_SavesTheValidEntitiesAndReportsTheInvalidOnes()
        {
            var store = new StoreProvider();
            var schemas = new SchemaService();
            schemas.Schemas["expense-schema"] = Schema();
            var auth = new DelegateAuthenticationProvider(d => d.GroupId = "g1");
            var provider = new ValidatingResourceProvider(store, schemas, new ExpiringConcurrentCache());
            var bad = Valid();
            // Clearing the required reference makes exactly one of the two entities invalid.
            bad.Reference = null;

            // The whole add is expected to throw, yet the assertions below expect the valid entity
            // to reach the store anyway.
            var ex = await Assert.ThrowsAsync<ValidationException>(() => provider.AddAsync(auth, new[] { Valid(), bad }, null, CancellationToken.None));
            // Seeded after the add, so the read below returns just this entity.
            store.Stored.Add(Valid());
            var read = await provider.GetAllAsync<Expense>(auth, null, CancellationToken.None);

            Assert.Single(store.Saved);
            Assert.Same(bad, ex.InvalidResults.Single().Entity);
            Assert.Single(ex.ValidResults);
            // The provider is expected to stamp each read entity with the schema id that the
            // contract maps its type to.
            Assert.Equal("expense-schema", read.Single().Schema);
            // One setting read across both the add and the read means the contract is fetched once
            // and then reused.
            Assert.Equal(1, store.SettingReads);
        }

        // --- rules ---

        [Theory]
        [InlineData("reference", null, "Reference")]          // required
        [InlineData("reference", "INV-12345", "Reference")]   // maxLength
        [InlineData("reference", "inv 1", "Reference")]       // pattern
        [InlineData("paid", "yes", "Paid")]                   // type
        [InlineData("total", "12.5", "Total")]                // number type
        [InlineData("date", "the first", "Date")]             // date format
        [InlineData("tags", "", "Tags")]                      // too few items
        [InlineData("tags", "a,b,c", "Tags")]                 // too many items
        [InlineData("tags", "toolong", "Tags")]               // each item checked
        [InlineData("currency", "pounds", "Currency")]        // nested member
        [InlineData("currency", null, "Currency")]            // nested required
        public void Validator_ReportsTheFieldThatBreaksTheSchema(string field, string value, string key)
        {
            var entity = Valid();
            switch (field)
            {
                // Null breaks isRequired, "INV-12345" is 9 characters against maxLength 8, and
                // "inv 1" fails the pattern on lower case and the space.
                case "reference": entity.Reference = value; break;
                case "paid": entity.Paid = value; break;
                // "12.5" is numeric text but a string, and the test expects the number type to
                // reject it.
                case "total": entity.Total = value; break;
                case "date": entity.Date = value; break;
                // Empty entries are dropped, so "" gives no tags (below minItems 1), "a,b,c" gives
                // three (above maxItems 2), and "toolong" gives one 7-character item (above
                // maxLength 5).
                case "tags": entity.Tags = value.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList(); break;
                case "currency": entity.Amount.Currency = value; break;
            }

            Assert.False(new Validator(Schema()).ValidateContract(entity, out ValidationResult result));
            // Failures are expected under the property name, such as "Currency", rather than the
            // schema path "expense.amount.currency".
            Assert.Equal(key, result.Single().Key);
        }

        [Fact]
        public void Validator_SkipsExcludedFieldsAndThrowsWhenAsked()
        {
            var entity = Valid();
            // Breaks both maxLength and the pattern, but only one result is expected for the
            // field.
            entity.Reference = "far too long a reference";

            // The exclusion is spelled "EXPENSE.reference", so matching excluded fields is
            // expected to ignore case.
            Assert.True(new Validator(Schema(), excludedFields: new[] { "EXPENSE.reference" }).ValidateContract(entity, out _));
            // With throwOnValidationError the failure surfaces as a ValidationException carrying
            // the results instead of a false return.
            var ex = Assert.Throws<ValidationException>(() => new Validator(Schema()).ValidateContract(entity, out _, throwOnValidationError: true));
            Assert.False(ex.Results.Single().IsValid);
        }

        [Theory]
        [InlineData(false, "")]
        [InlineData(true, "Created,Id,LastModified")]   // set, but not in the schema
        public void Validator_ReportsUnknownPropertiesOnlyWhenAsked(bool includeUnknown, string unknown)
        {
            var entity = Valid();
            // Left unset, this property is not expected among the unknowns, so only properties
            // holding values are reported.
            entity.ExternalId = null;
            // Matches the "expense.schema" key, so it counts as known.
            entity.Schema = "expense-schema";

            new Validator(Schema()).ValidateContract(entity, out ValidationResult result, includeUnknownProperties: includeUnknown);

            // Keys are sorted before joining so order does not matter; no results join to the
            // empty expected string.
            Assert.Equal(unknown, string.Join(",", result.Select(r => r.Key).OrderBy(k => k)));
        }

        [Fact]
        public async Task ValidatingProvider_FailsTheBatchWithoutASchema()
        {
            // Unparsable contract text yields no schema id for the group.
            var store = new StoreProvider { Contract = "not json" };
            var provider = new ValidatingResourceProvider(store, new SchemaService(), new ExpiringConcurrentCache());

            // A NullSchemaException is expected with nothing saved, so the batch is refused before
            // it reaches the store.
            await Assert.ThrowsAsync<NullSchemaException>(() => provider.AddAsync(new DelegateAuthenticationProvider(d => d.GroupId = "g2"), new[] { Valid() }, null, CancellationToken.None));
            Assert.Empty(store.Saved);
        }
    }
}
