using System;
using System.IO;
using System.Linq;
using BraviNor.Core;
using BraviNor.Model.Authentication;
using BraviNor.Tests.Part016;
using Newtonsoft.Json.Linq;
using RalreTia.Services.Schema.Overdrive;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Stubs;

namespace BraviNor.Tests.Part018
{
    /// <summary>
    /// A test of the app's data jobs: a fresh Graph tenant folder (GRAPH_TENANT_DIR) and app data
    /// folder (BRAVINOR_DATA) each, and the SchemaStore serving the resource schema (BASE_SCHEMA_URI).
    /// The tenant folder is switched per test, so these tests belong to the non-parallel
    /// "Local storage" collection.
    /// </summary>
    public abstract class RemoteTest : LocalStorageTest, IDisposable
    {
        public const string Schema = "sage-50-gb-accounts";

        /// <summary>The schema store, once for the run: the resource schema the SDK embeds, as the container of the companies' schema.</summary>
        private static readonly Lazy<SchemaStore> _schemaStore = new Lazy<SchemaStore>(() =>
        {
            var folder = Path.Combine(Path.GetTempPath(), "schemas-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, Schema));
            var embedded = typeof(OverdriveSchema).Assembly.GetManifestResourceNames().Single(n => n.EndsWith("DefaultSchema.json"));
            using (var source = typeof(OverdriveSchema).Assembly.GetManifestResourceStream(embedded))
            using (var target = File.Create(Path.Combine(folder, Schema, "schema.json")))
                source.CopyTo(target);
            var store = new SchemaStore(folder);
            store.Start();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { store.Dispose(); Directory.Delete(folder, true); };
            return store;
        });

        private readonly string _previousTenant = Environment.GetEnvironmentVariable("GRAPH_TENANT_DIR");
        private readonly string _previousSchemaUri = Environment.GetEnvironmentVariable("BASE_SCHEMA_URI");

        protected readonly string TenantFolder = Path.Combine(Path.GetTempPath(), "tenant-" + Guid.NewGuid().ToString("N"));

        protected readonly AuthenticationContext Auth = new AuthenticationContext("token-1", "user@example.com");

        protected RemoteTest()
        {
            Environment.SetEnvironmentVariable("GRAPH_TENANT_DIR", TenantFolder);
            Environment.SetEnvironmentVariable("BASE_SCHEMA_URI", _schemaStore.Value.BaseUri.ToString());
            Environment.SetEnvironmentVariable("NETWORK_ACCESS", null);
            ResourceService.ClearCachedState();
        }

        public new void Dispose()
        {
            Environment.SetEnvironmentVariable("GRAPH_TENANT_DIR", _previousTenant);
            Environment.SetEnvironmentVariable("BASE_SCHEMA_URI", _previousSchemaUri);
            Environment.SetEnvironmentVariable("NETWORK_ACCESS", null);
            ResourceService.ClearCachedState();
            if (Directory.Exists(TenantFolder))
                Directory.Delete(TenantFolder, true);
            base.Dispose();
        }

        /// <summary>Takes the cloud out of reach (no tenant to send to) or back.</summary>
        protected void CloudReachable(bool reachable) =>
            Environment.SetEnvironmentVariable("GRAPH_TENANT_DIR", reachable ? TenantFolder : null);

        /// <summary>
        /// A company: a Unified group with dataset metadata, and in its drive the dataset's workbooks
        /// (company record, contract setting naming the schema, a few of each reference record, the verb
        /// table the capture role is probed on). Gives the group id.
        /// </summary>
        protected string AddCompany(string name, bool withDataset = true, bool withCaptureRole = true)
        {
            var groupId = Guid.NewGuid().ToString();
            var group = new JObject { ["displayName"] = name, ["description"] = "", ["groupTypes"] = new JArray("Unified") };
            if (withDataset)
                group["extlri6wn9h_overdriveCompany"] = new JObject { ["datasetIdentifier"] = "ds-" + groupId, ["applicationData"] = "{\"Version\":\"2.1\",\"AreRolesApplied\":true}" };
            Directory.CreateDirectory(Path.Combine(TenantFolder, "groups", groupId));
            File.WriteAllText(Path.Combine(TenantFolder, "groups", groupId, "group.json"), group.ToString());

            Workbook(groupId, "company", new[] { "id", "name", "baseCurrency" }, new[] { "co-1", name, "GBP" });
            Workbook(groupId, "setting", new[] { "id", "name", "value" }, new[] { "set-1", "contract", "{\"default\": \"" + Schema + "\"}" });
            Workbook(groupId, "account", new[] { "id", "code", "description", "currency" },
                new[] { "acc-1", "4000", "Sales", "GBP" }, new[] { "acc-2", "7400", "Travel", "GBP" });
            Workbook(groupId, "bank", new[] { "id", "code", "description", "currency", "type" },
                new[] { "bank-1", "1200", "Current account", "GBP", "Cheque" }, new[] { "bank-2", "1230", "Petty cash", "GBP", "Cash" });
            Workbook(groupId, "cost", new[] { "id", "code", "description", "type" }, new[] { "cost-1", "LAB", "Labour", "Labour" });
            Workbook(groupId, "customer", new[] { "id", "code", "description", "financial.currency", "status.active" },
                new[] { "cus-1", "ACME", "Acme Stores", "GBP", "true" }, new[] { "cus-2", "EURO", "Euro Trading", "EUR", "true" });
            Workbook(groupId, "supplier", new[] { "id", "code", "description", "financial.currency", "status.active" },
                new[] { "sup-1", "OFF", "Office Supplies", "GBP", "true" });
            Workbook(groupId, "division", new[] { "id", "code", "description", "parentDivisionId" }, new[] { "div-1", "N", "North", "" });
            Workbook(groupId, "project", new[] { "id", "code", "description", "status" }, new[] { "pro-1", "P1", "Refit", "Active" });
            Workbook(groupId, "tax", new[] { "id", "code", "description", "rate", "parentId" },
                new[] { "tax-1", "T1", "Standard", "20", "" }, new[] { "tax-9", "T9", "Non-vatable", "0", "" });
            if (withCaptureRole)
            {
                Workbook(groupId, "_verbs", "verbRequest", new[] { "id", "created", "lastModified", "userId", "clientId", "verb", "payload", "hash" });
                Workbook(groupId, "_verbs", "verbResponse", new[] { "id", "created", "lastModified", "userId", "clientId", "verb", "payload", "hash", "state", "messages" });
            }
            return groupId;
        }

        /// <summary>The path of an item below a group's drive root.</summary>
        protected string DrivePath(string groupId, params string[] segments) =>
            Path.Combine(new[] { TenantFolder, "groups", groupId, "drive" }.Concat(segments).ToArray());

        /// <summary>Writes a list of the dataset: a workbook of its name with one worksheet and table of that name.</summary>
        protected void Workbook(string groupId, string name, string[] columns, params string[][] rows) => Workbook(groupId, name, name, columns, rows);

        /// <summary>Writes a worksheet (one table) into a workbook of the dataset, replacing a worksheet of that name.</summary>
        protected void Workbook(string groupId, string workbook, string sheet, string[] columns, params string[][] rows)
        {
            var path = DrivePath(groupId, "sageData", workbook + ".xlsx");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var book = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject { ["worksheets"] = new JArray() };
            ((JArray)book["worksheets"]).Where(w => (string)w["name"] == sheet).ToList().ForEach(w => w.Remove());
            var table = new JObject { ["id"] = "1", ["name"] = sheet + "Table", ["columns"] = new JArray(columns), ["rows"] = new JArray(rows.Select(r => new JArray(r))) };
            ((JArray)book["worksheets"]).Add(new JObject { ["name"] = sheet, ["tables"] = new JArray(table) });
            File.WriteAllText(path, book.ToString());
        }

        private JToken Table(JObject book, string sheet) => book["worksheets"].Single(w => (string)w["name"] == sheet)["tables"][0];

        /// <summary>The rows of a worksheet's table, by column name.</summary>
        protected JObject[] Rows(string groupId, string workbook, string sheet)
        {
            var table = Table(JObject.Parse(File.ReadAllText(DrivePath(groupId, "sageData", workbook + ".xlsx"))), sheet);
            var columns = table["columns"].Select(c => (string)c).ToArray();
            return table["rows"].Select(r => new JObject(columns.Select((c, i) => new JProperty(c, r[i])))).ToArray();
        }

        /// <summary>Adds a row to a worksheet's table (the file's time moves on, as the service's would).</summary>
        protected void AddRow(string groupId, string workbook, string sheet, params string[] cells)
        {
            var path = DrivePath(groupId, "sageData", workbook + ".xlsx");
            var book = JObject.Parse(File.ReadAllText(path));
            ((JArray)Table(book, sheet)["rows"]).Add(new JArray(cells));
            File.WriteAllText(path, book.ToString());
            File.SetLastWriteTimeUtc(path, DateTime.UtcNow.AddSeconds(1));
        }

        /// <summary>A photographed receipt.</summary>
        protected static byte[] Receipt()
        {
            using (var image = new Image<Rgba32>(16, 16))
            using (var stream = new MemoryStream())
            {
                image.SaveAsJpeg(stream);
                return stream.ToArray();
            }
        }
    }
}
