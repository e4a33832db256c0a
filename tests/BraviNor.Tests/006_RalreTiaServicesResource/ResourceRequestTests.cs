/*
 * Tests the typed resource request layer of ServiceClient over an in-memory provider. MemoryStore
 * serves as both the resource provider and the artefact provider. It reads filter, a single sort
 * key, Skip and Top from the QueryOptions that typed requests build, and it keeps those options in
 * LastOptions so the tests can inspect them. The tests cover query building, paging through
 * NextPageRequest and ResolveAllPagesAsync, and metadata requests for 19 entity collections. For
 * the metadata test, the schema is filled from a reflection scan of the metadata classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RalreTia.Extensions;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Model.MetaData;
using RalreTia.Services.Resource.Model;
using RalreTia.Services.Resource.Request;
using Xunit;

namespace BraviNor.Tests.Part006
{
    /// <summary>
    /// An in-memory store that reads the query options as the providers do (filter, one sort key,
    /// Skip/Top) and builds metadata from a flat schema, recording the options it was handed.
    /// </summary>
    internal class MemoryStore : IResourceProvider, IArtefactProvider
    {
        /// <summary>
        /// Holds records of mixed model types; GetAllAsync picks out the requested type with
        /// OfType.
        /// </summary>
        public readonly List<ModelBase> Records = new List<ModelBase>();
        /// <summary>
        /// Flat schema keyed "entity.field" and passed unchanged to MetaData.FromSchema.
        /// </summary>
        public readonly Dictionary<string, JToken> Schema = new Dictionary<string, JToken>();
        public QueryOptions LastOptions;

        /// <summary>
        /// Applies the options in a fixed order: filter, sort, Skip, then Top. Example: active
        /// customers C1, C3, C4 and C5 sorted by Code descending and then given Top 2 yield C5 and
        /// C4.
        /// </summary>
        public Task<IEnumerable<T>> GetAllAsync<T>(IAuthenticationProvider auth, QueryOptions options, CancellationToken ct) where T : ModelBase, new()
        {
            LastOptions = options;
            IEnumerable<T> items = Records.OfType<T>();
            // The filter is stored as an expression tree, so it is compiled here before use on
            // objects in memory.
            if (options.TryGetValue(QueryType.Filter, out Expression<Func<T, bool>> filter)) items = items.Where(filter.Compile());
            if (options.TryGetValue(QueryType.OrderBy, out IEnumerable<Tuple<OrderByDirection, Expression<Func<T, object>>>> orders))
            {
                // Single throws when the request holds no sort key or more than one, so these
                // tests use one sort key at most.
                var (direction, key) = orders.Single();
                items = direction == OrderByDirection.Descending ? items.OrderByDescending(key.Compile()) : items.OrderBy(key.Compile());
            }
            // Skip runs before Take, so Skip 2 with Top 2 returns the third and fourth records.
            if (options.TryGetValue(QueryType.Skip, out int skip)) items = items.Skip(skip);
            if (options.TryGetValue(QueryType.Top, out int top)) items = items.Take(top);
            // ToList materialises the query, so later changes to Records do not alter a page
            // already returned.
            return Task.FromResult(items.ToList().AsEnumerable());
        }

        /// <summary>
        /// Ignores the options; every metadata type is built from the same Schema with the id
        /// "schema-1" and no modified time.
        /// </summary>
        public Task<T> GetMetaDataAsync<T>(IAuthenticationProvider auth, QueryOptions options, CancellationToken ct) where T : BaseMetaData, new()
            => MetaData.FromSchema<T>("schema-1", Schema, null);

        /// <summary>
        /// These members throw because the tests only read collections and metadata.
        /// </summary>
        public Task<T> GetAsync<T>(IAuthenticationProvider auth, string id, QueryOptions options, CancellationToken ct) where T : ModelBase, new() => throw new NotSupportedException();
        public Task<IEnumerable<T>> UpdateAsync<T>(IAuthenticationProvider auth, IEnumerable<T> entities, string id, QueryOptions options, CancellationToken ct) where T : ModelBase, new() => throw new NotSupportedException();
        public Task<IEnumerable<T>> AddAsync<T>(IAuthenticationProvider auth, IEnumerable<T> entities, QueryOptions options, CancellationToken ct) where T : ModelBase, new() => throw new NotSupportedException();
        public Task DeleteAsync<T>(IAuthenticationProvider auth, IEnumerable<T> entities, string id, QueryOptions options, CancellationToken ct) where T : ModelBase, new() => throw new NotSupportedException();
        public Task<bool> IsAuthorised<T>(IAuthenticationProvider auth, CancellationToken ct) => throw new NotSupportedException();
        public Task AddAsync<T>(IAuthenticationProvider auth, Artefact artefact, string entityId, QueryOptions options, CancellationToken ct) where T : ModelBase, new() => throw new NotSupportedException();
        public Task<IEnumerable<Artefact>> GetAllAsync<T>(IAuthenticationProvider auth, string entityId, QueryOptions options, CancellationToken ct) where T : ModelBase, new() => throw new NotSupportedException();
        public Task<Artefact> GetAsync<T>(IAuthenticationProvider auth, string entityId, string filepath, QueryOptions options, CancellationToken ct) where T : ModelBase, new() => throw new NotSupportedException();
        public void Dispose() { }
    }

    public class ResourceRequestTests
    {
        private readonly MemoryStore _store = new MemoryStore();
        private readonly IServiceClient _client;

        public ResourceRequestTests()
        {
            // C2 is inactive; a bank is stored too, to show that a customer query reads customers only.
            _store.Records.AddRange(Enumerable.Range(1, 5).Select(i => new Customer
            {
                Id = "c" + i,
                Code = "C" + i,
                Status = new Customer.CustomerStatus { Active = i != 2 }
            }));
            _store.Records.Add(new Bank { Id = "b1", Code = "B1", Type = Bank.BankType.Cash });
            // One MemoryStore instance serves as both the resource provider and the artefact
            // provider.
            _client = new ServiceClient(_store, _store);
        }

        [Fact]
        public async Task TypedCollectionRequest_HandsTheProviderEachQueryInTheShapeItReads()
        {
            ICustomerCollectionRequest request = _client.Customers.Request()
                .Filter(c => c.Status.Active == true)
                .OrderBy(c => c.Code, OrderByDirection.Descending)
                .Take(2)
                .Select("code", "description");

            ICustomerCollectionPage page = await request.GetAsync();

            // Active customers c1, c3, c4 and c5 sorted by Code descending give C5, C4, C3, C1,
            // and Take(2) keeps c5 and c4.
            Assert.Equal(new[] { "c5", "c4" }, page.Select(c => c.Id));
            // Top reaches the provider as an int, and the Select fields as one comma-joined
            // string.
            Assert.Equal(2, _store.LastOptions[QueryType.Top]);
            Assert.Equal("code,description", _store.LastOptions[QueryType.Select]);
        }

        [Fact]
        public async Task TypedPage_PagesOnThroughItsOwnRequestAndAsACollectionPage()
        {
            // Take(2) with no Skip gives c1 and c2.
            ICustomerCollectionPage first = await _client.Customers.Request().Take(2).GetAsync();
            // The next page request skips the first page, giving c3 and c4.
            ICustomerCollectionPage second = await first.NextPageRequest.GetAsync();
            // The page is assigned to the generic interface so that ResolveAllPagesAsync runs
            // through ICollectionPage.
            ICollectionPage<Customer> generic = first;

            // The result holds all five customers in stored order; the bank b1 is left out because
            // the store filters by type.
            var all = await generic.ResolveAllPagesAsync();

            Assert.Equal(new[] { "c3", "c4" }, second.Select(c => c.Id));
            Assert.Equal(new[] { "c1", "c2", "c3", "c4", "c5" }, all.Select(c => c.Id));
        }

        [Fact]
        public async Task MetaData_FindsAModelPropertyOfTheRightKindForEveryDescriptor()
        {
            // One request per entity collection; the count assertion below expects 19 distinct
            // metadata types.
            var requests = new Func<IServiceClient, Task<BaseMetaData>>[]
            {
                async c => await c.Accounts.MetaData().GetAsync(), async c => await c.AccountGroups.MetaData().GetAsync(),
                async c => await c.Banks.MetaData().GetAsync(), async c => await c.ChartOfAccounts.MetaData().GetAsync(),
                async c => await c.Communications.MetaData().GetAsync(), async c => await c.Companies.MetaData().GetAsync(),
                async c => await c.Contacts.MetaData().GetAsync(), async c => await c.Costs.MetaData().GetAsync(),
                async c => await c.Customers.MetaData().GetAsync(), async c => await c.Divisions.MetaData().GetAsync(),
                async c => await c.Notes.MetaData().GetAsync(), async c => await c.Notifications.MetaData().GetAsync(),
                async c => await c.Projects.MetaData().GetAsync(), async c => await c.Settings.MetaData().GetAsync(),
                async c => await c.Suppliers.MetaData().GetAsync(), async c => await c.Taxes.MetaData().GetAsync(),
                async c => await c.Transactions.MetaData().GetAsync(), async c => await c.VerbRequests.MetaData().GetAsync(),
                async c => await c.VerbResponses.MetaData().GetAsync()
            };
            // Every descriptor the metadata classes declare, keyed "entity.field" as the schema has it.
            var descriptors = typeof(RalreTia.Services.Resource.Model.MetaData.Customer).Assembly.GetTypes()
                .Where(t => t.Namespace == "RalreTia.Services.Resource.Model.MetaData" && !t.IsAbstract)
                .SelectMany(t => t.GetProperties().Where(p => typeof(MetaProperty).IsAssignableFrom(p.PropertyType)
                    && p.DeclaringType.Assembly == t.Assembly).Select(p => (type: t, prop: p)))
                .ToList();
            // Each descriptor gets an entry with an empty rule object, so every field has a schema
            // key but no rules.
            descriptors.ForEach(d => _store.Schema[d.type.Name.ToCamelCase() + "." + d.prop.Name.ToCamelCase()] = new JObject());

            // The requests run together, and their results are keyed by runtime type, so two
            // requests returning the same metadata type would make ToDictionary throw.
            var metas = (await Task.WhenAll(requests.Select(r => r(_client)))).ToDictionary(m => m.GetType());

            Assert.Equal(19, metas.Count);
            // metas[d.type] throws if a metadata class has no matching request. The assertion
            // fails if FromSchema left a described property null.
            Assert.All(descriptors, d => Assert.True(d.prop.GetValue(metas[d.type]) != null, d.type.Name + "." + d.prop.Name));
            // The typed collection's MetaData() must also be usable as the generic metadata
            // request of its own type.
            Assert.NotNull(_client.Transactions.MetaData() as IMetaDataRequest<RalreTia.Services.Resource.Model.MetaData.Transaction>);
        }
    }
}
