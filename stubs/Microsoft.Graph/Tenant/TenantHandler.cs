// Stands in for the Graph cloud tenant: answers Graph requests from a folder named by the setting
// GRAPH_TENANT_DIR (layout in stubs/README.md): groups, each group's drive with its workbooks, and
// each group's root-site lists. Requests without a bearer token are refused as the service does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GraphTenant
{
	/// <summary>An error the service answers with: status, error code and message.</summary>
	internal class TenantException : Exception
	{
		public TenantException(int status, string code, string message) : base(message)
		{
			Status = status;
			Code = code;
		}

		public int Status { get; }
		public string Code { get; }
	}

	/// <summary>The innermost HTTP handler of every Graph client: the tenant itself.</summary>
	internal class TenantHandler : HttpMessageHandler
	{
		private static readonly object _gate = new object();

		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			var body = request.Content == null ? null : await request.Content.ReadAsByteArrayAsync(cancellationToken);
			try
			{
				var auth = request.Headers.Authorization;
				// Any non-empty bearer token is accepted and never checked, whereas the service
				// validates the token's signature, audience and expiry.
				if (auth == null || !auth.Scheme.Equals("bearer", StringComparison.OrdinalIgnoreCase) || string.IsNullOrWhiteSpace(auth.Parameter))
				{
					throw new TenantException(401, "InvalidAuthenticationToken", "Access token is empty.");
				}
				// One static lock runs every request in turn, so sessions and tenant files are
				// never touched by two requests at once; the service itself serves requests
				// concurrently.
				lock (_gate)
				{
					return new TenantRequest(request, body).Run();
				}
			}
			catch (TenantException ex)
			{
				var error = new JObject { ["error"] = new JObject { ["code"] = ex.Code, ["message"] = ex.Message } };
				return TenantRequest.Json(request, (HttpStatusCode)ex.Status, error);
			}
		}
	}

	/// <summary>One request against the tenant folder.</summary>
	internal class TenantRequest
	{
		private const int DefaultPageSize = 200;
		/// <summary>
		/// Sessions stay in this static dictionary until closeSession removes them and never time
		/// out, unlike the service, which expires idle workbook sessions.
		/// </summary>
		private static readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
		private readonly HttpRequestMessage _request;
		private readonly byte[] _body;
		private readonly string _method;
		private readonly Dictionary<string, string> _query;
		private string _group;

		private class Session
		{
			public string Workbook;
			public JObject Copy;
		}

		public TenantRequest(HttpRequestMessage request, byte[] body)
		{
			_request = request;
			_body = body;
			_method = request.Method.Method.ToUpperInvariant();
			_query = request.RequestUri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Split('=', 2))
				.GroupBy(p => Uri.UnescapeDataString(p[0]))
				.ToDictionary(g => g.Key, g => g.Last().Length > 1 ? Uri.UnescapeDataString(g.Last()[1]) : string.Empty);
		}

		public HttpResponseMessage Run()
		{
			var root = Environment.GetEnvironmentVariable("GRAPH_TENANT_DIR");
			if (string.IsNullOrWhiteSpace(root))
			{
				throw new InvalidOperationException("The setting GRAPH_TENANT_DIR names no tenant folder.");
			}
			var path = _request.RequestUri.AbsolutePath;
			var at = path.IndexOf("/groups", StringComparison.Ordinal);
			// Only paths under /groups are served; any other resource, such as /users or
			// /sites/{id}, gives 400 invalidRequest here although the service serves it.
			var rest = at < 0 ? throw Unsupported() : path.Substring(at + "/groups".Length).Trim('/');
			var groups = Path.Combine(root, "groups");
			if (rest.Length == 0)
			{
				var all = Directory.Exists(groups) ? Directory.GetDirectories(groups).Where(d => File.Exists(Path.Combine(d, "group.json"))) : Enumerable.Empty<string>();
				return Ok(ODataQuery.Page(all.Select(ReadGroup), _query, _request.RequestUri, 100), "GET");
			}

			var slash = rest.IndexOf('/');
			var groupId = Uri.UnescapeDataString(slash < 0 ? rest : rest.Substring(0, slash));
			var tail = slash < 0 ? string.Empty : rest.Substring(slash + 1);
			_group = Path.Combine(groups, CheckName(groupId));
			if (!File.Exists(Path.Combine(_group, "group.json")))
			{
				throw new TenantException(404, "Request_ResourceNotFound", $"Resource '{groupId}' does not exist or one of its queried reference-property objects are not present.");
			}
			if (tail.Length == 0)
			{
				return Ok(ODataQuery.Select(ReadGroup(_group), _query), "GET");
			}
			if (tail.StartsWith("drive/", StringComparison.Ordinal))
			{
				return Drive(tail.Substring("drive/".Length));
			}
			if (tail.StartsWith("sites/", StringComparison.Ordinal))
			{
				return Sites(Segments(tail.Substring("sites/".Length)));
			}
			throw Unsupported();
		}

		// Groups: groups/{id}/group.json; the id is the folder's name.

		private JObject ReadGroup(string folder)
		{
			var group = ReadJson(Path.Combine(folder, "group.json"));
			group["id"] = Path.GetFileName(folder);
			if (!_query.ContainsKey("$select"))
			{
				// Schema extension values are only returned when selected by name.
				foreach (var extension in group.Properties().Where(p => Regex.IsMatch(p.Name, "^ext[a-z0-9]+_")).ToList())
				{
					extension.Remove();
				}
			}
			return group;
		}

		// Drive: groups/{id}/drive/ holds real folders and files; an item's id is its path below the drive.

		private HttpResponseMessage Drive(string tail)
		{
			string itemPath, rest;
			var byId = false;
			if (tail.StartsWith("root:", StringComparison.Ordinal))
			{
				var end = tail.IndexOf(':', "root:".Length);
				itemPath = end < 0 ? throw Unsupported() : Uri.UnescapeDataString(tail.Substring(5, end - 5));
				rest = tail.Substring(end + 1);
			}
			else if (tail == "root" || tail.StartsWith("root/", StringComparison.Ordinal))
			{
				itemPath = string.Empty;
				rest = tail.Substring(4);
			}
			else if (tail.StartsWith("items/", StringComparison.Ordinal))
			{
				var parts = tail.Substring(6).Split('/', 2);
				itemPath = Uri.UnescapeDataString(parts[0]);
				itemPath = itemPath == "root" ? string.Empty : itemPath;
				rest = parts.Length > 1 ? parts[1] : string.Empty;
				byId = true;
			}
			else
			{
				throw Unsupported();
			}

			var driveRoot = Path.Combine(_group, "drive");
			Directory.CreateDirectory(driveRoot);
			var full = itemPath.Split('/', '\\').Where(s => s.Length > 0).Aggregate(driveRoot, (folder, name) => Path.Combine(folder, CheckName(name)));
			var next = Segments(rest);
			var exists = File.Exists(full) || Directory.Exists(full);
			switch (next.Length == 0 ? string.Empty : next[0])
			{
				case "" when _method == "GET":
					return Ok(exists ? DriveItem(driveRoot, full) : throw ItemNotFound());
				case "children" when _method == "GET":
					var children = Directory.Exists(full) ? Directory.EnumerateFileSystemEntries(full).OrderBy(e => e, StringComparer.Ordinal)
						: exists ? Enumerable.Empty<string>() : throw ItemNotFound();
					return Ok(ODataQuery.Page(children.Select(c => DriveItem(driveRoot, c)), _query, _request.RequestUri, DefaultPageSize));
				case "children" when _method == "POST":
					return AddChild(driveRoot, Directory.Exists(full) ? full : throw ItemNotFound());
				case "content" when _method == "GET":
					// The bytes come back in this response with status 200; the service instead
					// answers 302 with a Location header that points to a download URL.
					return File.Exists(full) ? Bytes(File.ReadAllBytes(full)) : throw ItemNotFound();
				case "content" when _method == "PUT":
					if (Directory.Exists(full))
					{
						throw new TenantException(400, "invalidRequest", "Content cannot be written to a folder.");
					}
					if ((byId && !exists) || !Directory.Exists(Path.GetDirectoryName(full)))
					{
						throw ItemNotFound();
					}
					File.WriteAllBytes(full, _body ?? Array.Empty<byte>());
					return Json(_request, exists ? HttpStatusCode.OK : HttpStatusCode.Created, DriveItem(driveRoot, full));
				case "workbook":
					return Workbook(File.Exists(full) ? full : throw ItemNotFound(), next.Skip(1).ToArray());
			}
			throw Unsupported();
		}

		/// <summary>
		/// Creates a folder (the item has a folder facet) or an empty file in a folder. An existing item
		/// of the same name is replaced when @microsoft.graph.conflictBehavior is "replace", else refused.
		/// </summary>
		private HttpResponseMessage AddChild(string driveRoot, string folder)
		{
			var item = BodyJson();
			var target = Path.Combine(folder, CheckName((string)item["name"]));
			if (File.Exists(target) || Directory.Exists(target))
			{
				// Only "replace" is honoured: "rename", which the service answers by giving the
				// new item a free name, is refused with 409 here just like "fail".
				if ((string)item["@microsoft.graph.conflictBehavior"] != "replace")
				{
					throw new TenantException(409, "nameAlreadyExists", "The specified item name already exists.");
				}
				if (Directory.Exists(target))
				{
					Directory.Delete(target, true);
				}
				else
				{
					File.Delete(target);
				}
			}
			if (item["folder"] != null)
			{
				Directory.CreateDirectory(target);
			}
			else
			{
				File.WriteAllBytes(target, Array.Empty<byte>());
			}
			return Json(_request, HttpStatusCode.Created, DriveItem(driveRoot, target));
		}

		private static JObject DriveItem(string driveRoot, string full)
		{
			var relative = Path.GetRelativePath(driveRoot, full).Replace('\\', '/');
			var isRoot = relative == ".";
			var item = new JObject
			{
				["id"] = isRoot ? "root" : relative,
				["name"] = isRoot ? "root" : Path.GetFileName(full),
				["createdDateTime"] = Time(File.GetCreationTimeUtc(full)),
				["lastModifiedDateTime"] = Time(File.GetLastWriteTimeUtc(full))
			};
			if (Directory.Exists(full))
			{
				item["folder"] = new JObject { ["childCount"] = Directory.EnumerateFileSystemEntries(full).Count() };
			}
			else
			{
				item["file"] = new JObject();
				item["size"] = new FileInfo(full).Length;
			}
			return item;
		}

		// Workbooks: a drive file whose content is JSON:
		// {"worksheets":[{"name":"..","tables":[{"id":"..","name":"..","columns":[".."],"rows":[[..]]}]}]}

		private HttpResponseMessage Workbook(string file, string[] parts)
		{
			Session session = null;
			var sessionId = _request.Headers.TryGetValues("workbook-session-id", out var ids) ? ids.FirstOrDefault() : null;
			if (sessionId != null && (!_sessions.TryGetValue(sessionId, out session) || session.Workbook != file))
			{
				throw new TenantException(404, "invalidSessionId", "The workbook session does not exist or has been closed.");
			}

			var book = session?.Copy ?? ReadWorkbook(file);
			var action = parts.Length == 0 ? string.Empty : parts[0];
			if (action == "createSession" && _method == "POST")
			{
				var persist = (bool?)BodyJson()["persistChanges"] ?? false;
				var id = Guid.NewGuid().ToString("N");
				// A session that does not persist works on its own copy of the workbook.
				_sessions[id] = new Session { Workbook = file, Copy = persist ? null : book };
				return Json(_request, HttpStatusCode.Created, new JObject { ["id"] = id, ["persistChanges"] = persist });
			}
			if (action == "closeSession" && _method == "POST")
			{
				_sessions.Remove(sessionId ?? throw new TenantException(400, "invalidRequest", "The workbook-session-id header is required."));
				return new HttpResponseMessage(HttpStatusCode.NoContent) { RequestMessage = _request };
			}
			if (action != "worksheets" || parts.Length < 3 || parts[2] != "tables")
			{
				throw Unsupported();
			}

			var sheet = Find(book["worksheets"], parts[1], "name");
			if (parts.Length == 3)
			{
				var tables = sheet["tables"]?.Select(t => new JObject { ["id"] = t["id"], ["name"] = t["name"] }) ?? Enumerable.Empty<JObject>();
				return Ok(ODataQuery.Page(tables, _query, _request.RequestUri, int.MaxValue), "GET");
			}

			var table = Find(sheet["tables"], parts[3], "name");
			var columns = (JArray)(table["columns"] ??= new JArray());
			var rows = (JArray)(table["rows"] ??= new JArray());
			var member = string.Join("/", parts.Skip(4));
			var itemAt = Regex.Match(member, @"^rows/itemAt\(index=(\d+)\)$", RegexOptions.IgnoreCase);
			switch (itemAt.Success ? "itemAt" : member)
			{
				case "columns" when _method == "GET":
					return Ok(ODataQuery.Page(columns.Select((c, n) => new JObject { ["id"] = (n + 1).ToString(), ["name"] = c, ["index"] = n }),
						_query, _request.RequestUri, int.MaxValue));
				case "rows" when _method == "GET":
					// The service does not apply $filter or $orderby to table rows.
					return Ok(ODataQuery.Page(rows.Select((r, n) => Row(r, n)), _query, _request.RequestUri, int.MaxValue, false));
				case "rows" when _method == "POST":
					var body = BodyJson();
					var added = body["values"] as JArray;
					if (added == null || added.Any(r => !(r is JArray cells) || cells.Count != columns.Count))
					{
						throw new TenantException(400, "InvalidArgument", "The values must be rows with one cell for each of the table's columns.");
					}
					var index = (int?)body["index"] ?? rows.Count;
					if (index < 0 || index > rows.Count)
					{
						throw new TenantException(400, "InvalidArgument", "The row index is out of range.");
					}
					for (var n = 0; n < added.Count; n++)
					{
						rows.Insert(index + n, added[n].DeepClone());
					}
					SaveWorkbook(file, session, book);
					return Json(_request, HttpStatusCode.Created, new JObject { ["index"] = index, ["values"] = added });
				case "itemAt":
					var at = int.Parse(itemAt.Groups[1].Value);
					if (at >= rows.Count)
					{
						throw ItemNotFound();
					}
					if (_method == "GET")
					{
						return Ok(Row(rows[at], at));
					}
					if (_method == "DELETE")
					{
						rows.RemoveAt(at);
						SaveWorkbook(file, session, book);
						return new HttpResponseMessage(HttpStatusCode.NoContent) { RequestMessage = _request };
					}
					break;
			}
			throw Unsupported();
		}

		private static JObject Row(JToken cells, int index) => new JObject { ["index"] = index, ["values"] = new JArray(cells.DeepClone()) };

		private static JObject ReadWorkbook(string file)
		{
			try
			{
				return ReadJson(file);
			}
			catch (JsonException)
			{
				throw new TenantException(400, "invalidRequest", "The file is not a workbook.");
			}
		}

		private static void SaveWorkbook(string file, Session session, JObject book)
		{
			if (session?.Copy == null)
			{
				WriteJson(file, book);
			}
		}

		// Lists: groups/{id}/lists/{displayName}.json = {"id": optional, "items":[{"id":"1","fields":{..}}]}

		private HttpResponseMessage Sites(string[] parts)
		{
			if (parts.Length < 2 || parts[1] != "lists")
			{
				throw Unsupported();
			}
			// Only the group's root site is served; any other site id gives itemNotFound, though
			// the service accepts real site ids in this place.
			if (parts[0] != "root")
			{
				throw ItemNotFound();
			}
			var folder = Path.Combine(_group, "lists");
			var files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.json") : Array.Empty<string>();
			if (parts.Length == 2)
			{
				return Ok(ODataQuery.Page(files.Select(f => ListInfo(f, ReadJson(f))), _query, _request.RequestUri, DefaultPageSize), "GET");
			}

			var file = files.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(parts[2], StringComparison.OrdinalIgnoreCase))
				?? files.FirstOrDefault(f => (string)ReadJson(f)["id"] == parts[2]) ?? throw ItemNotFound();
			var list = ReadJson(file);
			var items = (JArray)(list["items"] ??= new JArray());
			if (parts.Length == 3)
			{
				return Ok(ODataQuery.Select(ListInfo(file, list), _query), "GET");
			}
			if (parts[3] != "items" || parts.Length > 5)
			{
				throw Unsupported();
			}
			if (parts.Length == 4 && _method == "GET")
			{
				// Each item is listed with its fields always included; the service returns fields
				// only when $expand=fields is requested.
				return Ok(ODataQuery.Page(items.Cast<JObject>(), _query, _request.RequestUri, DefaultPageSize));
			}
			if (parts.Length == 4 && _method == "POST")
			{
				var now = Time(DateTime.UtcNow);
				// The new id is one more than the largest numeric id, so for items "1", "2" and
				// "7" it is "8"; a non-numeric id counts as 0.
				var id = items.Select(i => int.TryParse((string)i["id"], out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
				var item = new JObject
				{
					["id"] = id.ToString(),
					["createdDateTime"] = now,
					["lastModifiedDateTime"] = now,
					["fields"] = BodyJson()["fields"] ?? new JObject()
				};
				items.Add(item);
				WriteJson(file, list);
				return Json(_request, HttpStatusCode.Created, item);
			}

			var found = items.FirstOrDefault(i => (string)i["id"] == parts[4]) ?? throw ItemNotFound();
			if (_method == "GET")
			{
				return Ok(ODataQuery.Select((JObject)found, _query));
			}
			if (_method == "DELETE")
			{
				found.Remove();
				WriteJson(file, list);
				return new HttpResponseMessage(HttpStatusCode.NoContent) { RequestMessage = _request };
			}
			throw Unsupported();
		}

		private static JObject ListInfo(string file, JObject list)
		{
			var name = Path.GetFileNameWithoutExtension(file);
			return new JObject
			{
				["id"] = (string)list["id"] ?? name,
				["name"] = name,
				["displayName"] = name,
				["createdDateTime"] = Time(File.GetCreationTimeUtc(file)),
				["lastModifiedDateTime"] = Time(File.GetLastWriteTimeUtc(file))
			};
		}

		// Helpers

		private HttpResponseMessage Ok(JToken body, string method = null)
		{
			return method == null || _method == method ? Json(_request, HttpStatusCode.OK, body) : throw Unsupported();
		}

		public static HttpResponseMessage Json(HttpRequestMessage request, HttpStatusCode status, JToken body)
		{
			return new HttpResponseMessage(status)
			{
				Content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json"),
				RequestMessage = request
			};
		}

		private HttpResponseMessage Bytes(byte[] content)
		{
			var response = new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(content), RequestMessage = _request };
			response.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
			return response;
		}

		private JObject BodyJson()
		{
			try
			{
				return _body == null || _body.Length == 0 ? new JObject() : Parse(Encoding.UTF8.GetString(_body));
			}
			catch (JsonException)
			{
				throw new TenantException(400, "BadRequest", "The request body is not valid JSON.");
			}
		}

		/// <summary>The element of a JSON array whose id, or name property (ignoring case), is the key.</summary>
		private static JToken Find(JToken array, string key, string nameProperty)
		{
			return array?.FirstOrDefault(e => (string)e["id"] == key || string.Equals((string)e[nameProperty], key, StringComparison.OrdinalIgnoreCase))
				?? throw ItemNotFound();
		}

		private static string[] Segments(string path) => path.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();

		/// <summary>A folder or file name taken from a request: no separators, no "." or "..".</summary>
		private static string CheckName(string name)
		{
			if (string.IsNullOrWhiteSpace(name) || name == "." || name == ".." || name.IndexOfAny(new[] { '/', '\\', '\0' }) >= 0)
			{
				throw new TenantException(400, "invalidRequest", $"The name '{name}' is not valid.");
			}
			return name;
		}

		private static string Time(DateTime utc) => utc.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);

		private static JObject Parse(string json)
		{
			using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
			{
				return JObject.Load(reader);
			}
		}

		private static JObject ReadJson(string file) => Parse(File.ReadAllText(file));

		private static void WriteJson(string file, JObject json) => File.WriteAllText(file, json.ToString(Formatting.Indented));

		private static TenantException ItemNotFound() => new TenantException(404, "itemNotFound", "The resource could not be found.");

		private TenantException Unsupported() => new TenantException(400, "invalidRequest", $"Unsupported request: {_method} {_request.RequestUri.AbsolutePath}");
	}
}
