/*
 * Runs the resource service client end to end against a company that TestCompany lays out on disk.
 * Each test seeds a settings contract, a verbs store and records, drives the client's request
 * builders (query, paging, get by id, add, update, delete, accessibility, metadata, artefacts),
 * then checks either what comes back or what Stored reads from the store afterwards. Most tests
 * run twice through the bool parameter, so one set of expectations must hold whether records live
 * in workbooks or in lists. The error-path tests pin both the exception type the client throws and
 * the data it carries.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RalreTia.Components.Validation.DynamicSchema;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Exceptions;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Model.MetaData;
using RalreTia.Services.Resource.Model;
using RalreTia.Services.Resource.Request;
using Xunit;

namespace BraviNor.Tests.Part008
{
    /// <summary>
    /// The SDK's jobs through the client that 008 builds, each for a company that keeps its records
    /// in workbooks (false) and for one that keeps them in lists (true).
    /// </summary>
    public class ServiceClientTests
    {
        /// <summary>
        /// The dotted "financial.currency" column holds the nested Financial.Currency; when the
        /// company keeps lists, TestCompany stores it as the field "od_financial_currency".
        /// </summary>
        private static readonly string[] CustomerColumns = { "id", "code", "description", "financial.currency" };

        /// <summary>
        /// Each call creates a new group, so tests never share records. Three customers are GBP
        /// (c1, c3, c4) and two are EUR, and the filter and paging tests depend on this split and
        /// on the C1..C5 order.
        /// </summary>
        private static TestCompany Customers(bool inLists) => new TestCompany(inLists).Contract().Verbs()
            .Records("customer", CustomerColumns,
                new object[] { "c1", "C1", "First", "GBP" },
                new object[] { "c2", "C2", "Second", "EUR" },
                new object[] { "c3", "C3", "Third", "GBP" },
                new object[] { "c4", "C4", "Fourth", "GBP" },
                new object[] { "c5", "C5", "Fifth", "EUR" });

        // --- jobs ---

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task Query_FiltersOrdersAndSelects(bool inLists)
        {
            var client = Customers(inLists).Client;

            // The filter keeps C1, C3 and C4, descending order on Code gives C4, C3, C1, and the
            // projection asks only for Id and Code.
            var page = await client.Customers.Request()
                .Filter(c => c.Financial.Currency == "GBP")
                .OrderBy(c => c.Code, OrderByDirection.Descending)
                .Select(c => new Customer { Id = c.Id, Code = c.Code })
                .GetAsync();

            Assert.Equal(new[] { "C4", "C3", "C1" }, page.Select(c => c.Code));
            // Description was not selected, so it must come back null even though every stored
            // customer has one.
            Assert.All(page, c => Assert.Null(c.Description));
            // Schema is filled from the contract's default schema id even though the projection
            // did not select it.
            Assert.All(page, c => Assert.Equal(TestCompany.SchemaId, c.Schema));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task Paging_TakesPagesUntilAShortOne(bool inLists)
        {
            var client = Customers(inLists).Client;

            // Take(2) over five records gives C1 and C2, plus a NextPageRequest for the next two.
            var first = await client.Customers.Request().Take(2).GetAsync();
            var second = await first.NextPageRequest.GetAsync();
            // ResolveAllPagesAsync starts from the first page and follows next-page requests until
            // it has all five records.
            var all = await first.ResolveAllPagesAsync();
            // Skip(3) with no Take leaves only C4 and C5. That reaches the end of the records, so
            // the page carries no further request.
            var skipped = await client.Customers.Request().Skip(3).GetAsync();

            Assert.Equal(new[] { "C1", "C2" }, first.Select(c => c.Code));
            Assert.Equal(new[] { "C3", "C4" }, second.Select(c => c.Code));
            Assert.Equal(new[] { "C1", "C2", "C3", "C4", "C5" }, all.Select(c => c.Code));
            Assert.Equal(new[] { "C4", "C5" }, skipped.Select(c => c.Code));
            Assert.Null(skipped.NextPageRequest);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task GetById_GivesTheRecord_OrEntityNotFound(bool inLists)
        {
            var client = Customers(inLists).Client;

            var customer = await client.Customers["c2"].Request().GetAsync();
            // c9 is not among the seeded ids, and the exception message has to name the id that
            // was asked for.
            var missing = await Assert.ThrowsAsync<EntityNotFoundException>(() => client.Customers["c9"].Request().GetAsync());

            Assert.Equal("Second", customer.Description);
            Assert.Equal("EUR", customer.Financial.Currency);
            Assert.Contains("c9", missing.Message);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task AddAndUpdate_AreValidatedAndWrittenAsVerbs(bool inLists)
        {
            var company = Customers(inLists);
            var client = company.Client;

            // No Id is given. The returned entity's Id must match the Id written into the verb
            // payload.
            var added = await client.Customers.Request().AddAsync(new Customer { Code = "NEW1", Financial = new Financial { Currency = "GBP" } });
            await client.Customers["c1"].Request().UpdateAsync(new Customer { Id = "c1", Code = "C1", Description = "Renamed" });
            // "TOO-LONG" has eight characters, over the schema's maxLength of 6 for code.
            // Validation fails before anything is written, so only three verbs reach the store.
            var invalid = await Assert.ThrowsAsync<ValidationException>(() =>
                client.Customers.Request().AddAsync(new Customer { Code = "TOO-LONG" }));
            var post = await client.VerbRequests.Request().AddAsync(new VerbRequest { Verb = "posttransaction", Payload = "{}" });

            var verbs = company.Stored("verbRequest");
            // Adds and updates become verb records in the order they were made rather than changes
            // to the customer store. A VerbRequest added directly keeps the verb it was given.
            Assert.Equal(new[] { "postcustomer", "patchcustomer", "posttransaction" }, verbs.Select(v => v["verb"]));
            Assert.Equal("NEW1", (string)JObject.Parse(verbs[0]["payload"])["Code"]);
            Assert.Equal(added.Id, (string)JObject.Parse(verbs[0]["payload"])["Id"]);
            Assert.Equal("Renamed", (string)JObject.Parse(verbs[1]["payload"])["Description"]);
            // clientId and userId come from the request details that TestTenant.Auth fills for the
            // group.
            Assert.All(verbs.Take(2), v => Assert.Equal("client-1", v["clientId"]));
            Assert.All(verbs.Take(2), v => Assert.Equal("user@example.org", v["userId"]));
            Assert.Equal(post.Id, verbs[2]["id"]);
            // InvalidResults is nested. The single failure sits under the key Code.
            Assert.Equal("Code", invalid.InvalidResults.Single().Single().Key);
            // The customer store still holds exactly the five seeded rows, because the add and the
            // update went in only as verbs.
            Assert.Equal(5, company.Stored("customer").Count);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task DeleteVerbs_ByIdAndInABatch(bool inLists)
        {
            // Verbs are seeded directly, with null created and lastModified cells, which the list
            // layout leaves out of each item.
            var company = new TestCompany(inLists).Contract().Records("verbRequest", TestCompany.VerbColumns,
                new object[] { "v1", null, null, "postcustomer", "client-1", "a@example.org", "{}" },
                new object[] { "v2", null, null, "postcustomer", "client-1", "a@example.org", "{}" },
                new object[] { "v3", null, null, "posttransaction", "client-1", "a@example.org", "{}" },
                new object[] { "v4", null, null, "patchcustomer", "client-1", "a@example.org", "{}" });
            var client = company.Client;

            await client.VerbRequests["v2"].Request().DeleteAsync();
            // The batch names its ids out of stored order, and deleting v2, v4 and v1 must leave
            // only v3.
            await client.VerbRequests.Request().DeleteAsync(new[] { new VerbRequest { Id = "v4" }, new VerbRequest { Id = "v1" } });

            Assert.Equal(new[] { "v3" }, company.Stored("verbRequest").Select(v => v["id"]));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task IsAccessible_WhenTheTypesStoreExists(bool inLists)
        {
            var client = Customers(inLists).Client;

            Assert.True(await client.Customers.Request().IsAccessibleAsync());
            // The company has no project store, so the Projects request is not accessible.
            Assert.False(await client.Projects.Request().IsAccessibleAsync());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task MetaData_ComesFromTheContractsSchema_WithTheStoresLastModifiedTime(bool inLists)
        {
            // This time a project store exists, so project metadata can be read, and the schema
            // marks project as x-supported false.
            var client = Customers(inLists).Records("project", new[] { "id", "code" }).Client;
            // The minute of slack covers the store being written during setup, before this line
            // runs.
            var before = DateTime.UtcNow.AddMinutes(-1);

            var customer = await client.Customers.MetaData().GetAsync();
            var project = await client.Projects.MetaData().GetAsync();

            // IsRequired comes from the schema's required list and MaxLength from maxLength 6.
            Assert.True(customer.Code.IsRequired);
            Assert.Equal(6, customer.Code.MaxLength);
            // Currency is reached through the $ref to the financial definition, so it appears as a
            // child of Financial and carries the schema's enum values.
            Assert.Equal(new object[] { "GBP", "EUR" }, ((PrimitiveMetaProperty)customer.Financial.Children["Currency"]).PossibleValues.Select(v => v.ToString()));
            Assert.InRange(customer.LastModifiedUTC.Value, before, DateTime.UtcNow);
            Assert.False(project.Supported);
            Assert.True(customer.Supported);
        }

        [Fact]
        public async Task Artefacts_AreAttachedToAnEntityAndReadBack()
        {
            // Only the workbook layout is used, because artefacts are files on the group's drive
            // whichever store holds the records.
            var client = Customers(false).Client;

            await client.Customers["c1"].Artefacts.Request().AddAsync(new Artefact { Name = "receipt.jpg", TransactionType = "expense", Content = Encoding.UTF8.GetBytes("jpg") });
            var listed = await client.Customers["c1"].Artefacts.Request().GetAsync();
            // A single artefact is addressed by name and transaction type, and Expand on Content
            // is needed to get its bytes back.
            var one = await client.Customers["c1"].Artefacts[new Artefact { Name = "receipt.jpg", TransactionType = "expense" }].Request().Expand(a => new { a.Content }).GetAsync();

            Assert.Equal("receipt.jpg", listed.Single().Name);
            Assert.Equal("jpg", Encoding.UTF8.GetString(one.Content));
        }

        // --- rules and error paths ---

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task UnreadableRecords_AreSplitIntoValidAndInvalidEntities(bool inLists)
        {
            // "ten" cannot be read as the schema's number type for balance, while "10.5" and "3"
            // can.
            var client = new TestCompany(inLists).Contract().Records("account", new[] { "id", "code", "balance" },
                new object[] { "a1", "A1", "10.5" },
                new object[] { "a2", "A2", "ten" },
                new object[] { "a3", "A3", "3" }).Client;

            // The read does not stop at the bad row. The exception carries every entity, split
            // into valid and invalid ones.
            var ex = await Assert.ThrowsAsync<TransformationException>(() => client.Accounts.Request().GetAsync());

            Assert.Equal(new[] { "a1", "a3" }, ex.ValidEntities.Select(e => e.Id));
            Assert.Equal("a2", ex.InvalidEntities.Single().Id);
            // The unreadable field is left null on the invalid entity, and the one inner exception
            // names the balance column.
            Assert.Null(((Account)ex.InvalidEntities.Single()).Balance);
            Assert.Contains("balance", ex.InnerExceptions.Single().ToString());
        }

        [Fact]
        public async Task EachTypeIsServedByTheStoreThatHoldsIt()
        {
            // Customers are written as workbooks first, then InLists is switched so that accounts
            // are written as lists. The client has to find each type in its own store.
            var company = Customers(false);
            company.InLists = true;
            company.Records("account", new[] { "id", "code" }, new object[] { "a1", "A1" });

            var accounts = await company.Client.Accounts.Request().GetAsync();
            var customers = await company.Client.Customers.Request().GetAsync();

            Assert.Equal("A1", accounts.Single().Code);
            Assert.Equal(5, customers.Count);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task AGroupWithoutSettings_HasNoMetaDataAndTakesNoRecords(bool inLists)
        {
            // There is no Contract() call, so the group has no settings. Reading metadata and
            // adding a record both fail with AuthorisationException, even though customer records
            // exist.
            var client = new TestCompany(inLists).Verbs().Records("customer", CustomerColumns, new object[] { "c1", "C1", null, null }).Client;

            await Assert.ThrowsAsync<AuthorisationException>(() => client.Customers.MetaData().GetAsync());
            await Assert.ThrowsAsync<AuthorisationException>(() => client.Customers.Request().AddAsync(new Customer { Code = "C2" }));
        }
    }
}
