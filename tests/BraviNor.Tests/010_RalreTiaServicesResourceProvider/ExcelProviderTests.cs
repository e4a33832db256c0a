/*
 * Checks how ExcelProvider divides a query between the remote workbook service and in-memory work,
 * how it wraps writes in a workbook session, and how it handles duplicate deletes. Every outgoing
 * request passes through Recorder, which logs its method, its unescaped path and query, and its
 * session header. TestCompany seeds tables of rows and TestTenant.Auth builds credentials for its
 * group. Each test then asserts on the recorded requests or on the rows the company holds
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BraviNor.Tests.Part008;
using BraviNor.Tests.Part011;
using RalreTia.Components.ExpiringConcurrentCache;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Model;
using RalreTia.Services.Resource.Provider.Excel;
using RalreTia.Services.Schema.AzureBlobStorage;
using RalreTia.Services.Schema.Overdrive;
using Xunit;

namespace BraviNor.Tests.Part010
{
    /// <summary>The rules of the workbook store: what goes to the service and what is done in memory, and sessions.</summary>
    public class ExcelProviderTests
    {
        /// <summary>Notes each request's method, address and workbook session on its way to the tenant.</summary>
        private class Recorder : System.Net.Http.DelegatingHandler
        {
            /// <summary>
            /// Session is null for requests sent without the session header.
            /// </summary>
            public readonly List<(string Method, string Uri, string Session)> Seen = new List<(string, string, string)>();

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // One handler instance serves every request the provider sends, and List is not
                // thread-safe, so additions are serialised.
                lock (Seen)
                {
                    // Unescaping lets assertions match "$skip" literally; Single expects at most
                    // one session value per request.
                    Seen.Add((request.Method.Method, Uri.UnescapeDataString(request.RequestUri.PathAndQuery),
                              request.Headers.TryGetValues("workbook-session-id", out var ids) ? ids.Single() : null));
                }
                return base.SendAsync(request, cancellationToken);
            }
        }

        private readonly Recorder _recorder = new Recorder();
        private readonly ExcelProvider _provider;

        /// <summary>
        /// xUnit builds a new instance per test, so each test starts with an empty Recorder; the
        /// schema and the provider share one cache.
        /// </summary>
        public ExcelProviderTests()
        {
            var cache = new ExpiringConcurrentCache();
            var schema = new OverdriveSchema(new AzureBlobStorageProvider(), cache, new OverdriveSchemaConfig { BaseUri = new Uri("http://127.0.0.1:9/") });
            _provider = new ExcelProvider(_recorder, schema, cache);
        }

        [Fact]
        public async Task Query_SendsSkipToTheRows_AndFiltersOrdersAndTakesInMemory()
        {
            // The second row is blank, and balances are stored as text.
            var company = new TestCompany(inLists: false).Records("account", new[] { "id", "code", "balance" },
                new object[] { "a1", "A1", "5" },
                new object[] { "", "", " " },
                new object[] { "a2", "A2", "50" },
                new object[] { "a3", "A3", "30" },
                new object[] { "a4", "A4", "40" });
            var options = new QueryOptions
            {
                { QueryType.Filter, (Expression<Func<Account, bool>>)(a => a.Balance > 10) },
                { QueryType.OrderBy, new List<Tuple<OrderByDirection, Expression<Func<Account, object>>>> { Tuple.Create(OrderByDirection.Ascending, (Expression<Func<Account, object>>)(a => a.Balance)) } },
                { QueryType.Skip, 1 },
                { QueryType.Top, 2 }
            };

            var accounts = await _provider.GetAllAsync<Account>(TestTenant.Auth(company.Group), options, CancellationToken.None);

            // Only the skip is sent, which drops a1; the blank row does not reach the result, and
            // a2 (50), a3 (30) and a4 (40) all pass the filter. Sorting ascending gives 30, 40,
            // 50, and taking two leaves A3 and A4.
            Assert.Equal(new[] { "A3", "A4" }, accounts.Select(a => a.Code));
            var rows = _recorder.Seen.Single(r => r.Uri.Contains("/rows"));
            // The rows request carries only $skip; filter, order and top never reach the service.
            Assert.EndsWith("/rows?$skip=1", rows.Uri);
        }

        [Fact]
        public async Task VerbRows_AreAddedInsideTheWorkbookSession()
        {
            var company = new TestCompany(inLists: false).Verbs().Records("customer", new[] { "id", "code" });

            await _provider.AddAsync(TestTenant.Auth(company.Group), new[] { new Customer { Code = "C1" }, new Customer { Code = "C2" } }, null, CancellationToken.None);

            // Two customers are expected to produce one rows POST that carries a session id.
            var add = _recorder.Seen.Single(r => r.Method == "POST" && r.Uri.EndsWith("/rows"));
            var close = _recorder.Seen.Single(r => r.Uri.EndsWith("/closeSession"));
            Assert.NotNull(add.Session);
            // The session is closed under the same id it was opened with, so the add happened
            // inside it.
            Assert.Equal(add.Session, close.Session);
            // Each added customer is recorded as its own verb request row.
            Assert.Equal(new[] { "postcustomer", "postcustomer" }, company.Stored("verbRequest").Select(v => v["verb"]));
        }

        [Fact]
        public async Task BatchDelete_WithAnIdGivenTwice_DeletesOnlyThatRow()
        {
            var company = new TestCompany(inLists: false).Records("verbRequest", TestCompany.VerbColumns,
                new object[] { "v1", null, null, "postcustomer", "client-1", "a@example.org", "{}" },
                new object[] { "v2", null, null, "postcustomer", "client-1", "a@example.org", "{}" });

            // The same id appears twice, and only that one row is expected to go, leaving v2 in
            // place.
            await _provider.DeleteAsync(TestTenant.Auth(company.Group), new[] { new VerbRequest { Id = "v1" }, new VerbRequest { Id = "v1" } }, null, null, CancellationToken.None);

            Assert.Equal(new[] { "v2" }, company.Stored("verbRequest").Select(v => v["id"]));
        }
    }
}
