/*
 * Tests a schema service that reads Swagger-style JSON definitions from a local stub store,
 * flattens them into dotted keys and caches the result. The constructor writes each blob as a file
 * under a fresh temporary folder, with one subfolder per container, and then starts the store.
 * Each test builds a service that points at the store's base URI and names a default schema. The
 * tests cover how blobs are merged, caching, falling back first to the default schema and then to
 * an embedded one, how references and arrays are flattened, and configuration errors. Dispose
 * disposes the store before deleting the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RalreTia.Components.ExpiringConcurrentCache;
using RalreTia.Services.Schema.AzureBlobStorage;
using RalreTia.Services.Schema.Overdrive;
using Stubs;
using Xunit;

namespace BraviNor.Tests.Part013
{
    public class SchemaTests : IDisposable
    {
        /// <summary>
        /// A new GUID in "N" form gives each test instance its own folder, because xUnit creates
        /// one class instance per test.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "schemas-" + Guid.NewGuid().ToString("N"));
        private readonly SchemaStore _store;

        public SchemaTests()
        {
            // Container "s1": the customer definitions in one blob, the address they refer to in another.
            Blob("s1", "customer.json", @"{ 'swagger': '2.0', 'definitions': { 'customer': {
                'x-supported': true, 'required': ['code'],
                'properties': { 'code': { 'type': 'string', 'maxLength': 10 }, 'address': { '$ref': '#/definitions/address' } } } } }");
            // The address definition sits in its own blob, yet the customer's $ref resolves to it,
            // so the service merges every blob of a container into one set of definitions.
            Blob("s1", "shared/address.json", @"{ 'definitions': { 'address': { 'properties': { 'city': { 'type': 'string' } } } } }");
            // This container has no 'swagger' key, and the fallback test shows it is then treated
            // like a missing schema.
            Blob("plain", "schema.json", @"{ 'definitions': { 'customer': { 'properties': { 'name': { 'type': 'string' } } } } }");
            // The store is started once the three blobs exist; blobs written later in a test are
            // still served, as the custom-container test shows.
            _store = new SchemaStore(_folder);
            _store.Start();
        }

        public void Dispose()
        {
            _store.Dispose();
            // The folder is deleted recursively only after the store has been disposed.
            Directory.Delete(_folder, true);
        }

        private void Blob(string container, string name, string json)
        {
            var path = Path.Combine(_folder, container, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Parsing and re-serialising turns the single-quoted literals above into standard
            // double-quoted JSON before the file is written.
            File.WriteAllText(path, JObject.Parse(json).ToString());
        }

        /// <summary>
        /// Each call gets its own provider and a cache with a one-minute expiry, so services never
        /// share cached schemas.
        /// </summary>
        private OverdriveSchema Service(string defaultSchema) =>
            new OverdriveSchema(new AzureBlobStorageProvider(), new ExpiringConcurrentCache(TimeSpan.FromMinutes(1)),
                                new OverdriveSchemaConfig { BaseUri = _store.BaseUri, DefaultSchema = defaultSchema });

        // --- jobs ---

        [Fact]
        public async Task GetSchemaAsync_MergesTheStoresBlobsIntoFlatKeys()
        {
            var service = Service("s1");

            var schema = await service.GetSchemaAsync("s1");
            // Deleting the container after the first read proves that the second read comes from
            // the cache, which is checked by reference equality below.
            Directory.Delete(Path.Combine(_folder, "s1"), true);
            var cached = await service.GetSchemaAsync("s1");

            // Keys follow definition order, and nested properties join with dots. The address's
            // city appears once under customer.address and again under its own definition.
            Assert.Equal(new[] { "customer", "customer.code", "customer.address.city", "address.city" }, schema.Keys);
            Assert.True((bool)schema["customer"]["x-supported"]);
            Assert.True((bool)schema["customer.code"]["isRequired"]);
            Assert.Equal(10, (int)schema["customer.code"]["maxLength"]);
            // isRequired is set only for names in the owning definition's 'required' list; address
            // has no such list.
            Assert.Null(schema["customer.address.city"]["isRequired"]);
            Assert.Same(schema, cached);
        }

        [Theory]
        [InlineData("s1", "customer.address.city")]   // unknown id: the default schema from the store
        [InlineData("absent", "verbRequest.verb")]    // default schema absent as well: the embedded one
        public async Task GetSchemaAsync_FallsBackToTheDefaultThenToTheEmbeddedSchema(string defaultSchema, string expectedKey)
        {
            var service = Service(defaultSchema);

            // An unknown id and a container without 'swagger' both fall back to the same schema:
            // the store's default schema, or the embedded one when that is absent too.
            var missing = await service.GetSchemaAsync("no-such-schema");
            var notSwagger = await service.GetSchemaAsync("plain");

            Assert.Contains(expectedKey, missing.Keys);
            Assert.Equal(missing.Keys, notSwagger.Keys);
            Assert.DoesNotContain("customer.name", notSwagger.Keys);
        }

        // --- rules and error paths ---

        [Fact]
        public async Task EmbeddedSchema_FlattensInheritanceReferencesAndArrays()
        {
            // With no id and a default that is not in the store, the embedded schema is returned.
            var schema = await Service("absent").GetSchemaAsync();

            Assert.True((bool)schema["customer.code"]["isRequired"]);                     // allOf codeBase, required there
            Assert.Equal("date-time", (string)schema["customer.created"]["format"]);      // codeBase's own $ref to modelBase
            Assert.Equal("string", (string)schema["customer.lastModifiedBy.email"]["type"]);
            Assert.Equal("boolean", (string)schema["supplier.status.active"]["type"]);
            Assert.Equal("number", (string)schema["transaction.taxAmounts.amount"]["type"]); // array of $ref items
            Assert.True((bool)schema["verbRequest.payload"]["isRequired"]);
            Assert.Equal(new[] { "Cash", "CreditCard" }, schema["bank.type"]["enum"].ToObject<string[]>());
        }

        [Fact]
        public async Task ReferencedTypes_TakeTheCustomPropertiesOfTheReference()
        {
            // The x-properties on the address reference add fields at that position only. The tags
            // array keeps its own limits, and node refers to itself.
            Blob("custom", "schema.json", @"{ 'swagger': '2.0', 'definitions': {
                'address': { 'required': ['city'], 'properties': { 'city': { 'type': 'string' } } },
                'contact': { 'properties': { 'tags': { 'type': 'array', 'maxItems': 3, 'items': { 'type': 'string' } },
                    'address': { '$ref': '#/definitions/address', 'x-properties': { 'floor': { 'type': 'string' }, 'hidden': { 'x-supported': false } } } } },
                'node': { 'properties': { 'name': { 'type': 'string' }, 'parent': { '$ref': '#/definitions/node' } } } } }");

            var schema = await Service("absent").GetSchemaAsync("custom");

            Assert.True((bool)schema["contact.address.city"]["isRequired"]);
            Assert.True((bool)schema["contact.address.floor"]["x-supported"]);
            Assert.False((bool)schema["contact.address.hidden"]["x-supported"]);
            Assert.Equal(3, (int)schema["contact.tags"]["maxItems"]);
            Assert.Equal("string", (string)schema["contact.tags"]["type"]);
            // The item type is raised into the entry ('type' is string) and 'items' itself is
            // dropped.
            Assert.Null(schema["contact.tags"]["items"]);
            // A definition that refers to itself is expanded once along the chain.
            Assert.Equal("string", (string)schema["node.parent.name"]["type"]);
            // The self-reference is expanded one level only, so flattening stops instead of
            // recursing forever.
            Assert.DoesNotContain("node.parent.parent.name", schema.Keys);
        }

        [Fact]
        public async Task Service_NeedsABaseUriAndAnInitialisation()
        {
            // Validate throws when BaseUri is not set.
            Assert.Throws<ArgumentNullException>(() => new OverdriveSchemaConfig { DefaultSchema = "s1" }.Validate());
            // Built without a config, the service refuses to fetch schemas until it has been
            // initialised.
            var uninitialised = new OverdriveSchema(new AzureBlobStorageProvider(), new ExpiringConcurrentCache());
            await Assert.ThrowsAsync<InvalidOperationException>(() => uninitialised.GetSchemaAsync("s1"));
        }
    }
}
