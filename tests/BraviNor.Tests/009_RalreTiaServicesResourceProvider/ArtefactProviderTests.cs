/*
 * Tests the OneDrive artefact provider directly, without the full service client. A small
 * ArtefactClient gives the provider and the group's authentication to ArtefactCollectionRequest
 * and ArtefactRequestBuilder. The tests upload artefacts and read them back, and check the results
 * against the group's drive on disk, under sageArtefacts/customer/{entity id}/{transaction type}.
 * A new group is made for each test, and each test uses its own entity id.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BraviNor.Tests.Part011;
using Microsoft.Graph;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Request;
using RalreTia.Services.Resource.Provider.Artefacts.Providers;
using Xunit;
using IAuthenticationProvider = RalreTia.Services.Resource.Core.IAuthenticationProvider;

namespace BraviNor.Tests.Part009
{
    /// <summary>
    /// Customer adds nothing to ModelBase. It is used only as the type argument of the artefact
    /// requests.
    /// </summary>
    public class Customer : ModelBase
    {
    }

    /// <summary>The artefact side of the resource client, as the service client joins the OneDrive provider.</summary>
    internal class ArtefactClient : IArtefactClient
    {
        public ArtefactClient(IArtefactProvider provider) => Provider = provider;
        public IArtefactProvider Provider { get; }
        /// <summary>
        /// No entity provider is given, so the client is only good for artefact requests.
        /// </summary>
        IEntityProvider IEntityClient.Provider => null;
        public IAuthenticationProvider AuthenticationProvider { get; set; }
        /// <summary>
        /// Disposing the client disposes the provider it was given.
        /// </summary>
        public void Dispose() => Provider.Dispose();
    }

    public class ArtefactProviderTests
    {
        private readonly string _group = TestTenant.NewGroup();
        private readonly ArtefactClient _client;

        public ArtefactProviderTests()
        {
            // xUnit builds a new instance for each test, so every test gets its own group and
            // authentication.
            _client = new ArtefactClient(new OneDriveProvider()) { AuthenticationProvider = TestTenant.Auth(_group) };
        }

        /// <summary>
        /// The content is stored as UTF-8 bytes, so reads can compare it as text.
        /// </summary>
        private Task Upload(string entityId, string name, string transactionType, string content) =>
            new ArtefactCollectionRequest<Customer>(entityId, _client, null)
                .AddAsync(new Artefact { Name = name, TransactionType = transactionType, Content = Encoding.UTF8.GetBytes(content) });

        private Task<Artefact> Get(string entityId, string name, string transactionType, bool withContent)
        {
            var request = new ArtefactRequestBuilder<Customer>(entityId, new Artefact { Name = name, TransactionType = transactionType }, _client).Request();
            // Without Expand on Content, the artefact comes back with null Content.
            return (withContent ? request.Expand(a => new { a.Content }) : request).GetAsync();
        }

        // --- jobs ---

        [Fact]
        public async Task AddAsync_CreatesTheFoldersAndOverwritesTheSameName()
        {
            await Upload("c1", "receipt.jpg", "expense", "first");
            // The second upload has the same name and transaction type, so it replaces the first
            // file instead of adding a second one.
            await Upload("c1", "receipt.jpg", "expense", "second");

            var folder = TestTenant.DrivePath(_group, "sageArtefacts", "customer", "c1", "expense");
            Assert.Equal(new[] { "receipt.jpg" }, System.IO.Directory.GetFiles(folder).Select(Path.GetFileName));
            Assert.Equal("second", System.IO.File.ReadAllText(Path.Combine(folder, "receipt.jpg")));
        }

        [Fact]
        public async Task GetAllAsync_ListsTheEntitysFilesAndTransactionTypeFolders()
        {
            // A null transaction type puts the file straight in the entity's folder rather than in
            // a subfolder.
            await Upload("c2", "note.pdf", null, "pdf");
            await Upload("c2", "receipt.jpg", "expense", "jpg");
            // An empty transaction-type folder must not show up as an artefact: only the two files
            // are listed.
            System.IO.Directory.CreateDirectory(TestTenant.DrivePath(_group, "sageArtefacts", "customer", "c2", "empty"));

            var artefacts = (await new ArtefactCollectionRequest<Customer>("c2", _client, null).GetAsync()).OrderBy(a => a.Name).ToList();

            Assert.Equal(new[] { "note.pdf", "receipt.jpg" }, artefacts.Select(a => a.Name));
            Assert.Equal(new string[] { null, "expense" }, artefacts.Select(a => a.TransactionType));
            Assert.All(artefacts, a => Assert.Null(a.Content));
            Assert.All(artefacts, a => Assert.False(string.IsNullOrEmpty(a.Id)));
            Assert.All(artefacts, a => Assert.NotNull(a.LastModifiedDateTime));
        }

        [Fact]
        public async Task GetAsync_GivesOneArtefact_WithContentOnlyWhenExpanded()
        {
            await Upload("c3", "receipt.jpg", "expense", "image bytes");

            var plain = await Get("c3", "receipt.jpg", "expense", withContent: false);
            var expanded = await Get("c3", "receipt.jpg", "expense", withContent: true);

            Assert.Equal("receipt.jpg", plain.Name);
            Assert.Equal("expense", plain.TransactionType);
            Assert.Null(plain.Content);
            Assert.Equal(plain.Id, expanded.Id);
            Assert.Equal("image bytes", Encoding.UTF8.GetString(expanded.Content));
        }

        // --- rules and error paths ---

        [Fact]
        public async Task FilterAndSelect_AreSentToTheDriveAsODataQueries()
        {
            await Upload("c4", "a.pdf", null, "a");
            // The apostrophe has to survive being put into the OData filter string, which in OData
            // means doubling it inside the quoted literal.
            await Upload("c4", "O'Neil.pdf", null, "b");

            var filtered = await new ArtefactCollectionRequest<Customer>("c4", _client, null).Filter(a => a.Name == "O'Neil.pdf").GetAsync();
            var selected = await new ArtefactCollectionRequest<Customer>("c4", _client, null).Select(a => new { a.Name }).GetAsync();

            Assert.Equal(new[] { "O'Neil.pdf" }, filtered.Select(a => a.Name));
            // Ordinal order puts "O'Neil.pdf" before "a.pdf", because uppercase letters sort
            // before lowercase.
            Assert.Equal(new[] { "O'Neil.pdf", "a.pdf" }, selected.Select(a => a.Name).OrderBy(n => n, StringComparer.Ordinal));
            // Only Name was selected, so LastModifiedDateTime is not filled.
            Assert.All(selected, a => Assert.Null(a.LastModifiedDateTime));
        }

        [Fact]
        public async Task GetAsync_OfAMissingArtefact_Fails()
        {
            await Upload("c5", "a.pdf", null, "a");

            // A missing file inside an existing folder gives ArgumentException. A missing entity
            // folder gives the drive's own ServiceException with the code itemNotFound.
            await Assert.ThrowsAsync<ArgumentException>(() => Get("c5", "b.pdf", null, withContent: false));
            var missingFolder = await Assert.ThrowsAsync<ServiceException>(() => Get("nobody", "a.pdf", null, withContent: false));
            Assert.Equal("itemNotFound", missingFolder.Error.Code);
        }
    }
}
