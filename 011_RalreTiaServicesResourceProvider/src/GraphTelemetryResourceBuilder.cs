using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace RalreTia.Services.Resource.Provider.Graph
{
    /// <summary>
    /// Names the Graph workload a request goes to and the action it performs, from the segments of
    /// its path (without slashes), for example "v1.0", "groups", "{id}", "drive", "root:", "a",
    /// "b:", "children".
    /// </summary>
    public class GraphTelemetryResourceBuilder
    {
        public static GraphTelemetryResourceBuilder Instance { get; } = new GraphTelemetryResourceBuilder();

        // Segments followed by the key of one member, which is left out of the action.
        private static readonly HashSet<string> KeyedCollections = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "groups", "users", "contacts", "contactFolders", "drives", "items", "sites", "lists", "worksheets", "tables", "columns", "rows"
        };

        private GraphTelemetryResourceBuilder()
        {
        }

        /// <summary>
        /// The most specific workload named in the path: a workbook is Excel, a site or list is
        /// SharePoint, a drive is OneDrive; otherwise contacts, users or groups.
        /// </summary>
        public string GetDependency(string[] segments)
        {
            var names = new HashSet<string>(segments.Select(s => s.TrimEnd(':')), StringComparer.OrdinalIgnoreCase);

            if (names.Contains("workbook")) return GraphTelemetryHandler.Clients.Excel;
            if (names.Contains("sites") || names.Contains("lists")) return GraphTelemetryHandler.Clients.SharePoint;
            if (names.Contains("drive") || names.Contains("drives")) return GraphTelemetryHandler.Clients.OneDrive;
            if (names.Contains("contactFolders")) return GraphTelemetryHandler.Clients.ContactFolders;
            if (names.Contains("contacts")) return GraphTelemetryHandler.Clients.Contacts;
            if (names.Contains("users") || names.Contains("me")) return GraphTelemetryHandler.Clients.Users;
            return GraphTelemetryHandler.Clients.Groups;
        }

        /// <summary>
        /// The method and the resource path with keys, item paths and the version left out, for
        /// example "GET groups/drive/root/children".
        /// </summary>
        public string GetAction(HttpMethod method, string[] segments)
        {
            var resource = new List<string>();
            var skipKey = false;
            var inPath = false;

            foreach (var segment in segments.Skip(1))
            {
                if (inPath)
                {
                    inPath = !segment.EndsWith(":");
                    continue;
                }

                if (skipKey)
                {
                    skipKey = false;
                    continue;
                }

                var name = segment.TrimEnd(':');
                var bracket = name.IndexOf('(');
                resource.Add(bracket < 0 ? name : name.Substring(0, bracket));
                skipKey = KeyedCollections.Contains(name);
                inPath = segment.EndsWith(":");
            }

            return $"{method.Method} {string.Join("/", resource)}";
        }
    }
}
