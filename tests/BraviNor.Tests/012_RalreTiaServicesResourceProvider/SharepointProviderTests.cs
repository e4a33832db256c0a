/*
 * Tests the list store through the service client, with the company kept in lists. Fields from a
 * type's sensitive list are laid over the main items by id, a delete removes an item from both
 * lists, and reading all items follows the service's pages.
 */
using System.Linq;
using System.Threading.Tasks;
using BraviNor.Tests.Part008;
using RalreTia.Services.Resource.Core.Exceptions;
using RalreTia.Services.Resource.Model;
using Xunit;

namespace BraviNor.Tests.Part012
{
    /// <summary>The rules of the list store, through the client: sensitive lists, item lookup, paging.</summary>
    public class SharepointProviderTests
    {
        private static readonly string[] Columns = { "id", "code", "description", "financial.currency" };

        /// <summary>
        /// c1 has a null currency, so its main item has no currency field, and the sensitive list
        /// supplies both Secret and EUR for it. c9 exists only in the sensitive list. The id O'Neil
        /// checks that a quote in an id works for lookups.
        /// </summary>
        private static TestCompany Company() => new TestCompany(inLists: true).Contract()
            .Records("customer", Columns,
                new object[] { "c1", "C1", "Open", null },
                new object[] { "O'Neil", "C2", "Quoted", "GBP" },
                new object[] { "c3", "C3", "Third", "EUR" })
            .Sensitive("customer", new[] { "id", "description", "financial.currency" },
                new object[] { "c1", "Secret", "EUR" },
                new object[] { "c9", "Orphan", "GBP" });

        [Fact]
        public async Task SensitiveFields_AreLaidOverTheMainRecords()
        {
            var client = Company().Client;

            var all = await client.Customers.Request().GetAsync();
            var one = await client.Customers["c1"].Request().GetAsync();
            var quoted = await client.Customers["O'Neil"].Request().GetAsync();

            // c9 is absent, so a sensitive item alone does not make a record.
            Assert.Equal(new[] { "c1", "O'Neil", "c3" }, all.Select(c => c.Id));
            Assert.Equal(new[] { "Secret", "Quoted", "Third" }, all.Select(c => c.Description));
            // c1's EUR comes only from the sensitive list.
            Assert.Equal(new[] { "EUR", "GBP", "EUR" }, all.Select(c => c.Financial.Currency));
            Assert.Equal("C1", one.Code);
            Assert.Equal("Secret", one.Description);
            Assert.Equal("Quoted", quoted.Description);
        }

        [Fact]
        public async Task Delete_RemovesTheItemFromBothLists_AndFailsForAnUnknownId()
        {
            var company = Company();
            company.Records("verbRequest", TestCompany.VerbColumns, new object[] { "v1", null, null, "postcustomer", "client-1", "a@example.org", "{}" });
            // v1 has a sensitive payload as well, so the delete has to clear two lists.
            company.Sensitive("verbRequest", new[] { "id", "payload" }, new object[] { "v1", "{\"secret\":1}" });

            await company.Client.VerbRequests["v1"].Request().DeleteAsync();
            // The second delete finds nothing and fails, with the id in the message.
            var missing = await Assert.ThrowsAsync<EntityNotFoundException>(() => company.Client.VerbRequests["v1"].Request().DeleteAsync());

            Assert.Empty(company.Stored("verbRequest"));
            Assert.Empty(company.Stored("verbRequest", "sensitive"));
            Assert.Contains("v1", missing.Message);
        }

        [Fact]
        public async Task ReadingAllItems_FollowsTheServicesPages()
        {
            // 450 tax rows, so reading them all has to follow the service's pages.
            var company = new TestCompany(inLists: true).Contract()
                .Records("tax", new[] { "id", "code", "rate" }, Enumerable.Range(1, 450).Select(i => new object[] { "t" + i, "T" + i, "20" }).ToArray());

            var all = await company.Client.Taxes.Request().GetAsync();
            // Skip(440) leaves only ten items, so Take(20) gets ten, starting at T441.
            var top = await company.Client.Taxes.Request().Skip(440).Take(20).GetAsync();

            Assert.Equal(450, all.Count);
            // The rate is stored as the string "20" and read back as the number 20.
            Assert.All(all, t => Assert.Equal(20, t.Rate));
            Assert.Equal(10, top.Count);
            Assert.Equal("T441", top.First().Code);
        }
    }
}
