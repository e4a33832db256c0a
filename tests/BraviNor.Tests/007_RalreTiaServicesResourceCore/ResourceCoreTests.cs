/*
 * Tests the core resource layer: entity, collection and artefact requests sent through BaseClient
 * to an in-memory provider. They also cover the paging rules, QueryOptions storage and cloning,
 * MetaData.FromSchema, the transformation exceptions and TypeConverter. MemoryProvider serves as
 * both the resource provider and the artefact provider. It records the last id, path, options and
 * authentication details it received so the tests can check what the request layer passed down.
 * The BaseClient carries a delegate authentication provider that sets a token and a group id on
 * each request detail passed to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Exceptions;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Model.MetaData;
using RalreTia.Services.Resource.Core.Request;
using Xunit;

namespace BraviNor.Tests.Part007
{
    /// <summary>
    /// Minimal model; Id comes from ModelBase, and Name is the one field the tests read.
    /// </summary>
    public class Item : ModelBase
    {
        public string Name { get; set; }
    }

    /// <summary>Metadata of the core VerbRequest model (loaded through the core model fallback).</summary>
    public class VerbRequest : RalreTia.Services.Resource.Core.Model.MetaData.VerbBase
    {
    }

    /// <summary>An in-memory store that serves Skip/Top like a back end and records what it was asked.</summary>
    internal class MemoryProvider : IResourceProvider, IArtefactProvider
    {
        /// <summary>
        /// Items i1 to i5 in order; GetAllAsync pages over this list as it stands.
        /// </summary>
        public List<Item> Items = new List<Item>();
        public string LastId, LastPath;
        public QueryOptions LastOptions;
        public RequestDetails LastDetails;

        /// <summary>
        /// A fresh RequestDetails per call, filled by the client's authentication provider, so
        /// LastDetails shows only what the latest call set.
        /// </summary>
        private void Authenticate(IAuthenticationProvider auth) { LastDetails = new RequestDetails(); auth.AuthenticateRequest(LastDetails); }

        /// <summary>
        /// Only Skip and Top are applied here; filter and sort are ignored, and Cast&lt;T&gt;
        /// expects T to be Item.
        /// </summary>
        public Task<IEnumerable<T>> GetAllAsync<T>(IAuthenticationProvider auth, QueryOptions options, CancellationToken ct) where T : ModelBase, new()
        {
            Authenticate(auth);
            LastOptions = options;
            IEnumerable<Item> items = Items;
            if (options.TryGetValue(QueryType.Skip, out int skip)) items = items.Skip(skip);
            if (options.TryGetValue(QueryType.Top, out int top)) items = items.Take(top);
            return Task.FromResult(items.Cast<T>().ToList().AsEnumerable());
        }

        public Task<T> GetAsync<T>(IAuthenticationProvider auth, string id, QueryOptions options, CancellationToken ct) where T : ModelBase, new()
        {
            LastId = id;
            // First throws when no item has the id.
            return Task.FromResult(Items.Cast<T>().First(i => i.Id == id));
        }

        public Task<IEnumerable<T>> UpdateAsync<T>(IAuthenticationProvider auth, IEnumerable<T> entities, string id, QueryOptions options, CancellationToken ct) where T : ModelBase, new()
        {
            LastId = id;
            return Task.FromResult(entities);
        }

        /// <summary>
        /// These members succeed without recording anything, so the tests cannot observe their
        /// calls.
        /// </summary>
        public Task<IEnumerable<T>> AddAsync<T>(IAuthenticationProvider auth, IEnumerable<T> entities, QueryOptions options, CancellationToken ct) where T : ModelBase, new() => Task.FromResult(entities);
        public Task DeleteAsync<T>(IAuthenticationProvider auth, IEnumerable<T> entities, string id, QueryOptions options, CancellationToken ct) where T : ModelBase, new() => Task.CompletedTask;
        public Task<bool> IsAuthorised<T>(IAuthenticationProvider auth, CancellationToken ct) => Task.FromResult(true);
        public Task<T> GetMetaDataAsync<T>(IAuthenticationProvider auth, QueryOptions options, CancellationToken ct) where T : BaseMetaData, new() => Task.FromResult(new T());
        public Task AddAsync<T>(IAuthenticationProvider auth, Artefact artefact, string entityId, QueryOptions options, CancellationToken ct) where T : ModelBase, new() => Task.CompletedTask;
        public Task<IEnumerable<Artefact>> GetAllAsync<T>(IAuthenticationProvider auth, string entityId, QueryOptions options, CancellationToken ct) where T : ModelBase, new() => Task.FromResult(Enumerable.Empty<Artefact>());

        /// <summary>
        /// Records the entity id, path and options so the artefact test can check the combined path
        /// and the Expand option.
        /// </summary>
        public Task<Artefact> GetAsync<T>(IAuthenticationProvider auth, string entityId, string filepath, QueryOptions options, CancellationToken ct) where T : ModelBase, new()
        {
            LastId = entityId;
            LastPath = filepath;
            LastOptions = options;
            return Task.FromResult(new Artefact { Name = filepath });
        }

        public void Dispose() { }
    }

    public class ResourceCoreTests
    {
        private readonly MemoryProvider _provider = new MemoryProvider();
        private readonly BaseClient _client;

        public ResourceCoreTests()
        {
            _provider.Items.AddRange(Enumerable.Range(1, 5).Select(i => new Item { Id = "i" + i, Name = "item " + i }));
            _client = new BaseClient(_provider, _provider)
            {
                AuthenticationProvider = new DelegateAuthenticationProvider(d => { d.AccessToken = "token"; d.GroupId = "g1"; })
            };
        }

        // --- jobs ---

        [Fact]
        public async Task CollectionRequest_ResolvesEveryPageThroughTheProvider()
        {
            // Null options give a request with no options; Take(2) then sets the page size.
            var request = new QueryableEntityCollectionRequest<Item>(_client, null).Take(2);

            var page = await request.GetAsync();
            // Pages of 2, 2 and 1 items are fetched until a short page ends the run, giving all
            // five items.
            var all = await page.ResolveAllPagesAsync();

            Assert.Equal(new[] { "i1", "i2" }, page.Select(i => i.Id));
            Assert.Equal(_provider.Items.Select(i => i.Id), all.Select(i => i.Id));
            // Following pages use their own options, so the original request never gains a Skip.
            Assert.False(request.QueryOptions.ContainsKey(QueryType.Skip));
            // GroupId shows that the delegate authentication provider ran for the provider call.
            Assert.Equal("g1", _provider.LastDetails.GroupId);
        }

        [Fact]
        public async Task EntityAndArtefactRequests_AddressTheEntityAndTheArtefactPath()
        {
            var entity = new QueryableEntityRequest<Item>("i3", _client, null);
            Assert.Equal("item 3", (await entity.GetAsync()).Name);
            // Update sends the request's entity id to the provider.
            await entity.UpdateAsync(new Item { Id = "i3" });
            Assert.Equal("i3", _provider.LastId);

            var artefact = new Artefact { Name = "receipt.jpg", TransactionType = "expense" };
            var got = await new ArtefactRequestBuilder<Item>("i3", artefact, _client).Request().Expand(a => a.Content).GetAsync();
            // The path is the artefact's TransactionType and Name joined with the platform
            // separator.
            Assert.Equal(System.IO.Path.Combine("expense", "receipt.jpg"), _provider.LastPath);
            Assert.True(_provider.LastOptions.ContainsKey(QueryType.Expand));
            Assert.NotNull(got);
        }

        [Fact]
        public async Task MetaDataFromSchema_ReadsFieldRulesFromTheFlatSchema()
        {
            // Keys are "entity.field" for a field and "entity.parent.child" for a nested field.
            var schema = new Dictionary<string, JToken>
            {
                ["verbRequest.verb"] = JObject.Parse("{ 'isRequired': true, 'maxLength': 40, 'pattern': '^[a-z]+$', 'enum': ['posttransaction', 'postcustomer'], 'description': 'what to do' }"),
                ["verbRequest.payload"] = JObject.Parse("{ 'x-supported': false }"),
                ["verbRequest.lastModifiedBy.email"] = JObject.Parse("{ 'isRequired': true }")
            };
            var modified = new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Utc);

            var meta = await MetaData.FromSchema<VerbRequest>("schema-1", schema, modified);

            // Supported stays true because the schema has no key for the entity name alone.
            Assert.True(meta.Supported);
            Assert.Equal("schema-1", meta.EntitySchema);
            Assert.Equal(modified, meta.LastModifiedUTC);
            Assert.True(meta.Verb.IsRequired);
            Assert.Equal(40, meta.Verb.MaxLength);
            Assert.Equal("^[a-z]+$", meta.Verb.Pattern);
            Assert.Equal(new object[] { "posttransaction", "postcustomer" }, meta.Verb.PossibleValues);
            Assert.Equal("what to do", meta.Verb.Description);
            Assert.False(meta.Payload.Supported);
            // With no maxLength rule MaxLength is -1, and with no enum rule PossibleValues is
            // null.
            Assert.Equal(-1, meta.Payload.MaxLength);
            Assert.Null(meta.Payload.PossibleValues);
            // UserId has no schema key, so it stays null.
            Assert.Null(meta.UserId);
            // The nested key becomes a Children entry named in Pascal case, "Email".
            Assert.True(meta.LastModifiedBy.Children["Email"].IsRequired);

            // A key holding only the entity name sets Supported for the whole metadata object.
            var off = new Dictionary<string, JToken> { ["verbRequest"] = JObject.Parse("{ 'x-supported': false }") };
            Assert.False((await MetaData.FromSchema<VerbRequest>("schema-1", off, null)).Supported);
        }

        [Fact]
        public void TransformationException_SplitsValidAndInvalidEntities()
        {
            var entities = _provider.Items.Cast<ModelBase>().ToList();
            // The failed copy is another instance of the same record, as a transformer gives back.
            var failed = new Item { Id = "i2", Name = "bad" };
            var inner = new EntityTransformationException("Error: Item is invalid", failed,
                new[] { new FieldTransformationException("Error: Property name is bad", new FormatException("no")) });

            // Record i2 is dropped from ValidEntities although the failed copy is a different
            // instance, so the match is not by reference.
            var ex = new TransformationException(entities, new[] { inner });

            Assert.Equal(new[] { "i1", "i3", "i4", "i5" }, ex.ValidEntities.Select(e => e.Id));
            // InvalidEntities holds the failed copy itself, not the original record.
            Assert.Same(failed, ex.InvalidEntities.Single());
            var text = inner.ToString();
            // The entity's type name is upper-cased in the message.
            Assert.Contains("Entity: ITEM, is invalid", text);
            Assert.Contains("Message: Error: Property name is bad", text);
            Assert.Contains("Inner Exception: System.FormatException: no", text);
        }

        // --- rules ---

        [Fact]
        public void QueryOptions_TypedLookupAddReplaceAndSequence()
        {
            var options = new QueryOptions { { QueryType.Top, 5 } };
            // Adding a key that already exists replaces its value: Top becomes 7 and nothing
            // throws.
            options.Add(QueryType.Top, 7);
            options.Add(QueryType.Filter, "x eq 1");
            // The collection initializer takes a whole sequence of pairs and copies only the
            // Filter entry.
            var built = new QueryOptions { options.Where(o => o.Key == QueryType.Filter) };

            Assert.True(options.TryGetValue(QueryType.Top, out int top));
            Assert.Equal(7, top);
            // The typed TryGetValue returns false when the stored value is not of the requested
            // type.
            Assert.False(options.TryGetValue(QueryType.Top, out string _));
            Assert.False(options.TryGetValue(QueryType.Skip, out int _));
            Assert.Equal(new[] { QueryType.Filter }, built.Keys);
        }

        [Fact]
        public void QueryOptions_CloneOfNullIsEmptyAndMergedListsAreCopied()
        {
            var request = new QueryableEntityCollectionRequest<Item>(_client, null).OrderBy(i => i.Name);
            // The second OrderBy below goes only into the clone's list: the original keeps one key
            // and the clone holds two, so Clone copies the list rather than sharing it.
            var clone = QueryOptions.Clone(request.QueryOptions);
            new QueryableEntityCollectionRequest<Item>(_client, clone).OrderBy(i => i.Id);

            // Clone(null) gives an empty QueryOptions, not null.
            Assert.Empty(QueryOptions.Clone(null));
            Assert.True(request.QueryOptions.TryGetValue(QueryType.OrderBy, out IEnumerable<Tuple<OrderByDirection, Expression<Func<Item, object>>>> original));
            Assert.True(clone.TryGetValue(QueryType.OrderBy, out IEnumerable<Tuple<OrderByDirection, Expression<Func<Item, object>>>> copied));
            Assert.Single(original);
            Assert.Equal(2, copied.Count());
        }

        [Fact]
        public void CollectionRequest_StoresEachQueryInTheShapeProvidersRead()
        {
            var request = new QueryableEntityCollectionRequest<Item>(_client, null);

            // Each builder method returns the same request and changes its QueryOptions in place.
            // Two OrderBy calls add to one list: ascending first, then descending.
            Assert.Same(request, request.Filter(i => i.Name == "a").OrderBy(i => i.Name).OrderBy(i => i.Id, OrderByDirection.Descending)
                .Skip(4).Take(2).Select("id", "name"));
            var options = request.QueryOptions;

            Assert.True(options.TryGetValue(QueryType.Filter, out Expression<Func<Item, bool>> filter));
            Assert.True(filter.Compile()(new Item { Name = "a" }));
            Assert.True(options.TryGetValue(QueryType.OrderBy, out IEnumerable<Tuple<OrderByDirection, Expression<Func<Item, object>>>> orders));
            Assert.Equal(new[] { OrderByDirection.Ascending, OrderByDirection.Descending }, orders.Select(o => o.Item1));
            Assert.Equal(4, options[QueryType.Skip]);
            Assert.Equal(2, options[QueryType.Top]);
            Assert.Equal("id,name", options[QueryType.Select]);
            // A later Select replaces the earlier one under the same key.
            Assert.Equal("code,name", request.Select(new List<string> { "code", "name" }).QueryOptions[QueryType.Select]);
            // An expression Select replaces the string Select under the same key.
            request.Select(i => new Item { Id = i.Id });
            Assert.True(options.TryGetValue(QueryType.Select, out Expression<Func<Item, Item>> _));
            // NONE has the same value as Ascending.
            Assert.Equal(OrderByDirection.Ascending, OrderByDirection.NONE);
        }

        [Theory]
        [InlineData(null, 2, 2, "i3")]   // full page without Skip: next page skips one page
        [InlineData(2, 2, 2, "i5")]      // full page after Skip 2: next Skip is 4
        [InlineData(4, 2, 1, null)]      // short page: last page
        [InlineData(null, 9, 5, null)]   // fewer items than Top: last page
        [InlineData(null, null, 5, null)] // no Top: no paging
        public async Task CollectionRequest_GivesANextPageOnlyWhileMoreAreAvailable(int? skip, int? top, int count, string nextFirstId)
        {
            var request = new QueryableEntityCollectionRequest<Item>(_client, null);
            // Skip and Top are set only when the case gives them, so the null cases test a request
            // with no paging options.
            if (skip.HasValue) request.Skip(skip.Value);
            if (top.HasValue) request.Take(top.Value);

            var page = await request.GetAsync();

            Assert.Equal(count, page.Count);
            if (nextFirstId == null)
            {
                Assert.Null(page.NextPageRequest);
                return;
            }
            // Example: Skip 2 with Top 2 returns i3 and i4, a full page, so the next request uses
            // Skip 4 and starts at i5.
            Assert.Equal(nextFirstId, (await page.NextPageRequest.GetAsync()).First().Id);
            // Fetching the next page leaves the request's own Skip as it was, including no Skip at
            // all.
            Assert.Equal(skip, request.QueryOptions.TryGetValue(QueryType.Skip, out int own) ? own : (int?)null);
        }

        [Fact]
        public async Task Deletion_IsNotSupportedUnlessARequestOverridesIt()
        {
            // The base requests throw for deletion even though MemoryProvider's DeleteAsync would
            // succeed.
            var single = await Assert.ThrowsAsync<NotSupportedException>(() => new QueryableEntityRequest<Item>("i1", _client, null).DeleteAsync());
            var batch = await Assert.ThrowsAsync<NotSupportedException>(() => new QueryableEntityCollectionRequest<Item>(_client, null).DeleteAsync(_provider.Items));

            // The message names the method and the model type.
            Assert.Contains("DeleteAsync", single.Message);
            Assert.Contains("Item", single.Message);
            Assert.Contains("for Item", batch.Message);
        }

        /// <summary>
        /// DateTime text with an offset comes back in UTC (10:00+02:00 becomes 08:00Z), enum names
        /// match without regard to case, and a JSON array becomes a List&lt;string&gt;.
        /// </summary>
        [Theory]
        [InlineData(typeof(DateTime), "2024-03-01T10:00:00+02:00", "2024-03-01T08:00:00.0000000Z")]
        [InlineData(typeof(bool?), "true", "True")]
        [InlineData(typeof(int), "42", "42")]
        [InlineData(typeof(DayOfWeek), "monday", "Monday")]
        [InlineData(typeof(Guid), "6f1c2b2e-8f4f-4a53-9f0e-3b1c2d4e5f60", "6f1c2b2e-8f4f-4a53-9f0e-3b1c2d4e5f60")]
        [InlineData(typeof(List<string>), "[\"a\",\"b\"]", "a|b")]
        public void TypeConverter_ConvertsFieldTextToThePropertyType(Type type, string text, string expected)
        {
            // The cast to object selects the overload that takes the raw text, not a JToken.
            var value = TypeConverter.ConvertToType(type, (object)text, "field");

            // A DateTime is shown in round-trip format and a list joined with "|", so each result
            // can be compared as text.
            var shown = value is DateTime d ? d.ToString("o") : value is List<string> l ? string.Join("|", l) : value.ToString();
            Assert.Equal(expected, shown);
        }

        [Theory]
        [InlineData(typeof(int), "twelve", "twelve")]
        [InlineData(typeof(DayOfWeek), "someday", "someday")]
        [InlineData(typeof(Guid), "not-a-guid", "not-a-guid")]
        public void TypeConverter_ReportsABadValueWithItsProperty(Type type, string text, string shown)
        {
            // The message must contain the field name, the rejected text and the target type name.
            var ex = Assert.Throws<FieldTransformationException>(() => TypeConverter.ConvertToType(type, JToken.FromObject(text), "amount"));

            Assert.Contains("amount", ex.Message);
            Assert.Contains(shown, ex.Message);
            Assert.Contains(type.Name, ex.Message);
        }

        [Fact]
        public void TypeConverter_ShowsANonTextTokenAsUnparseable()
        {
            // An array token has no text to show, so the message says UNPARSEABLE instead.
            var ex = Assert.Throws<FieldTransformationException>(() => TypeConverter.ConvertToType(typeof(Guid), new JArray(1), "id"));

            Assert.Contains("UNPARSEABLE", ex.Message);
        }
    }
}
