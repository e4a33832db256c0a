using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BraviNor.Tests.Part011;
using Newtonsoft.Json.Linq;
using RalreTia.Retry;
using RalreTia.Services.Resource.Request;
using RalreTia.Services.Resource.Interop;
using RalreTia.Services.Schema.Overdrive;
using Stubs;

namespace BraviNor.Tests.Part008
{
    /// <summary>
    /// A company in the test tenant (a group per instance) whose records are kept either in
    /// workbooks of the drive's data folder or in root-site lists, with a client built as the app
    /// builds it. One schema store serves the schema "company-schema" to the whole test run.
    /// </summary>
    public class TestCompany
    {
        public const string SchemaId = "company-schema";

        private static readonly Lazy<SchemaStore> _schemas = new Lazy<SchemaStore>(() =>
        {
            var folder = Path.Combine(TestTenant.Folder, "schemas");
            System.IO.Directory.CreateDirectory(Path.Combine(folder, SchemaId));
            System.IO.File.WriteAllText(Path.Combine(folder, SchemaId, "schema.json"), JObject.Parse(@"{ 'swagger': '2.0', 'definitions': {
                'customer': { 'required': ['code'], 'properties': { 'code': { 'type': 'string', 'maxLength': 6 },
                    'description': { 'type': 'string' }, 'financial': { '$ref': '#/definitions/financial' } } },
                'financial': { 'properties': { 'currency': { 'type': 'string', 'enum': ['GBP', 'EUR'] } } },
                'account': { 'required': ['code'], 'properties': { 'code': { 'type': 'string' }, 'balance': { 'type': 'number' } } },
                'project': { 'x-supported': false, 'properties': { 'code': { 'type': 'string' } } } } }").ToString());
            var store = new SchemaStore(folder);
            store.Start();
            return store;
        });

        public static readonly string[] VerbColumns = { "id", "created", "lastModified", "verb", "clientId", "userId", "payload" };

        public readonly string Group = TestTenant.NewGroup();
        public bool InLists;
        public readonly IServiceClient Client;

        public TestCompany(bool inLists)
        {
            InLists = inLists;
            // The data folder is there in every company, lists or not.
            System.IO.Directory.CreateDirectory(TestTenant.DrivePath(Group, "sageData"));
            Client = ServiceClientFactory.InitializeServiceClient(
                new GraphRetryStrategy(strategy: BackOffStrategy.Linear, retryCount: 5, waitSeconds: 4),
                new OverdriveSchemaConfig { BaseUri = _schemas.Value.BaseUri, DefaultSchema = SchemaId },
                TimeSpan.FromMinutes(10));
            Client.AuthenticationProvider = TestTenant.Auth(Group);
        }

        /// <summary>
        /// Stores records of a type: a workbook "{type}.xlsx" (for verbs a worksheet of
        /// "_verbs.xlsx") whose table has the given columns, or a list of items with "od_" fields
        /// (nested "a.b" columns become "od_a_b"). A null cell is left out of a list item.
        /// </summary>
        public TestCompany Records(string type, string[] columns, params object[][] rows) => Records(type, "default", columns, rows);

        /// <summary>Stores the sensitive fields of records of a type in the type's sensitive list.</summary>
        public TestCompany Sensitive(string type, string[] columns, params object[][] rows) => Records(type, "sensitive", columns, rows);

        private TestCompany Records(string type, string list, string[] columns, object[][] rows)
        {
            var verbs = type.StartsWith("verb", StringComparison.Ordinal);
            if (InLists || list != "default")
            {
                var items = rows.Select((r, n) => new JObject
                {
                    ["id"] = (n + 1).ToString(),
                    ["fields"] = new JObject(columns.Zip(r, (c, v) => (c, v)).Where(p => p.v != null)
                        .Select(p => new JProperty("od_" + p.c.Replace('.', '_'), p.v)))
                });
                var name = $"sage.overdrive.{(verbs ? "_verbs-" : "")}{type}.{list}";
                Write(Path.Combine(TestTenant.Folder, "groups", Group, "lists", name + ".json"), new JObject { ["items"] = new JArray(items) });
                return this;
            }

            var file = TestTenant.DrivePath(Group, "sageData", verbs ? "_verbs.xlsx" : type + ".xlsx");
            var book = System.IO.File.Exists(file) ? JObject.Parse(System.IO.File.ReadAllText(file)) : new JObject { ["worksheets"] = new JArray() };
            ((JArray)book["worksheets"]).Add(new JObject
            {
                ["name"] = type,
                ["tables"] = new JArray(new JObject { ["id"] = "1", ["name"] = type + "Table", ["columns"] = new JArray(columns), ["rows"] = JArray.FromObject(rows) })
            });
            Write(file, book);
            return this;
        }

        /// <summary>The settings with the contract that names the schema of every type.</summary>
        public TestCompany Contract() =>
            Records("setting", new[] { "id", "domain", "name", "value" }, new object[] { "s1", "schema", "contract", "{\"default\": \"" + SchemaId + "\"}" });

        /// <summary>An empty verbs store.</summary>
        public TestCompany Verbs() => Records("verbRequest", VerbColumns);

        /// <summary>The stored records of a type (from its default or sensitive list), each as its fields by column name.</summary>
        public List<Dictionary<string, string>> Stored(string type, string list = "default")
        {
            if (InLists || list != "default")
            {
                var name = $"sage.overdrive.{(type.StartsWith("verb", StringComparison.Ordinal) ? "_verbs-" : "")}{type}.{list}.json";
                var json = JObject.Parse(System.IO.File.ReadAllText(Path.Combine(TestTenant.Folder, "groups", Group, "lists", name)));
                return json["items"].Select(i => ((JObject)i["fields"]).Properties()
                    .ToDictionary(p => p.Name.Substring(3), p => (string)p.Value)).ToList();
            }

            var file = TestTenant.DrivePath(Group, "sageData", type.StartsWith("verb", StringComparison.Ordinal) ? "_verbs.xlsx" : type + ".xlsx");
            var table = JObject.Parse(System.IO.File.ReadAllText(file))["worksheets"].First(w => (string)w["name"] == type)["tables"][0];
            var names = table["columns"].Select(c => (string)c).ToList();
            return table["rows"].Select(r => names.Zip(r, (c, v) => (c, v)).ToDictionary(p => p.c, p => (string)p.v)).ToList();
        }

        private static void Write(string path, JObject json)
        {
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, json.ToString());
        }
    }
}
