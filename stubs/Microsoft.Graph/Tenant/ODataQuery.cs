// Stands in for the Graph service's OData query handling: $filter, $orderby, $skip, $top, $select and paging.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace GraphTenant
{
	/// <summary>Applies a request's OData query options to the items of a collection.</summary>
	internal static class ODataQuery
	{
		/// <summary>
		/// Filters (when the collection supports it), orders, skips and pages the items, then trims each to
		/// $select (its id is always kept). Gives the service's collection body: value and, when more items
		/// remain, an @odata.nextLink carrying a $skiptoken.
		/// </summary>
		public static JObject Page(IEnumerable<JObject> items, IDictionary<string, string> query, Uri requestUri, int pageSize, bool filterable = true)
		{
			if (filterable && query.TryGetValue("$filter", out var filter))
			{
				var predicate = new FilterParser(filter).Parse();
				items = items.Where(i => predicate(i, new Dictionary<string, JToken>()) is JValue v && v.Type == JTokenType.Boolean && (bool)v);
			}
			if (query.TryGetValue("$orderby", out var orderBy))
			{
				foreach (var clause in orderBy.Split(',').Select(c => c.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)).Reverse())
				{
					var descending = clause.Length > 1 && clause[1].Equals("desc", StringComparison.OrdinalIgnoreCase);
					var comparer = Comparer<JToken>.Create(Compare);
					items = descending ? items.OrderByDescending(i => Path(i, clause[0]), comparer) : items.OrderBy(i => Path(i, clause[0]), comparer);
				}
			}
			// $skiptoken is read here as a plain item offset that is added to $skip, whereas the
			// Graph service treats a skip token as opaque text that clients neither build nor
			// parse.
			var start = Number(query, "$skip") + Number(query, "$skiptoken");
			var size = query.ContainsKey("$top") ? Number(query, "$top") : pageSize;
			var all = items.ToList();
			var page = all.Skip(start).Take(size).Select(i => Select(i, query)).ToList();
			var body = new JObject { ["value"] = new JArray(page) };
			if (start + page.Count < all.Count)
			{
				var rest = query.Where(q => q.Key != "$skip" && q.Key != "$skiptoken")
					.Select(q => q.Key + "=" + Uri.EscapeDataString(q.Value))
					.Append("$skiptoken=" + (start + page.Count));
				body["@odata.nextLink"] = requestUri.GetLeftPart(UriPartial.Path) + "?" + string.Join("&", rest);
			}
			return body;
		}

		/// <summary>Keeps the id and the properties named by $select (names match ignoring case).</summary>
		public static JObject Select(JObject item, IDictionary<string, string> query)
		{
			if (!query.TryGetValue("$select", out var select))
			{
				return item;
			}
			var names = select.Split(',').Select(n => n.Trim()).Append("id").ToList();
			return new JObject(item.Properties().Where(p => names.Contains(p.Name, StringComparer.OrdinalIgnoreCase)));
		}

		private static int Number(IDictionary<string, string> query, string name)
		{
			if (!query.TryGetValue(name, out var text))
			{
				return 0;
			}
			return int.TryParse(text, out var n) && n >= 0 ? n : throw new TenantException(400, "invalidRequest", $"Invalid value for {name}: '{text}'.");
		}

		/// <summary>The value at a path such as fields/od_id; names match ignoring case; missing gives null.</summary>
		public static JToken Path(JToken token, string path) => Path(token, path.Split('/'));

		private static JToken Path(JToken token, IEnumerable<string> names)
		{
			foreach (var name in names)
			{
				token = (token as JObject)?.GetValue(name, StringComparison.OrdinalIgnoreCase);
			}
			return token ?? JValue.CreateNull();
		}

		/// <summary>Orders null first, then numbers, booleans, dates and text (text ignoring case).</summary>
		public static int Compare(JToken a, JToken b)
		{
			object x = Scalar(a), y = Scalar(b);
			if (x == null || y == null)
			{
				return (x == null ? 0 : 1) - (y == null ? 0 : 1);
			}
			if (x.GetType() != y.GetType())
			{
				return string.Compare(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
			}
			return x is string s ? string.Compare(s, (string)y, StringComparison.OrdinalIgnoreCase) : ((IComparable)x).CompareTo(y);
		}

		private static object Scalar(JToken token)
		{
			switch (token?.Type)
			{
				case JTokenType.Integer:
				case JTokenType.Float:
					return token.Value<double>();
				case JTokenType.Boolean:
					return token.Value<bool>();
				case JTokenType.Date:
					return token.Value<DateTimeOffset>();
				case JTokenType.String:
					var text = (string)token;
					return Regex.IsMatch(text, @"^\d{4}-\d{2}-\d{2}T") && DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var date) ? date : (object)text;
				case null:
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return token.ToString();
			}
		}

		/// <summary>
		/// Parses a $filter into a function of (item, lambda variables): or, and, not, eq/ne/gt/ge/lt/le,
		/// parentheses, paths (a/b), lambdas (path/any(x: ...), path/all(x: ...)), startswith, endswith,
		/// contains, tolower, toupper, and string, number, date, true/false/null literals.
		/// </summary>
		private class FilterParser
		{
			private static readonly Regex _tokenPattern = new Regex(@"\s*(?:('(?:[^']|'')*')|(-?\d[\w:.+-]*)|([A-Za-z_@$][\w.@$]*)|(\S))", RegexOptions.Compiled);
			private readonly List<string> _tokens = new List<string>();
			private int _position;

			public FilterParser(string filter)
			{
				foreach (Match match in _tokenPattern.Matches(filter))
				{
					_tokens.Add(match.Value.Trim());
				}
			}

			public Func<JToken, IDictionary<string, JToken>, JToken> Parse()
			{
				var expression = Or();
				// An operator this parser does not know, such as OData's in, stops the climb
				// through Or, And and Not with tokens still unread, so it fails here with a 400
				// instead of being evaluated.
				return _position == _tokens.Count ? expression : throw Invalid();
			}

			private string Peek => _position < _tokens.Count ? _tokens[_position] : null;

			private bool Accept(string token)
			{
				if (string.Equals(Peek, token, StringComparison.OrdinalIgnoreCase))
				{
					_position++;
					return true;
				}
				return false;
			}

			private void Expect(string token)
			{
				if (!Accept(token))
				{
					throw Invalid();
				}
			}

			private TenantException Invalid() => new TenantException(400, "BadRequest", $"Invalid filter clause near '{Peek ?? "end"}'.");

			private Func<JToken, IDictionary<string, JToken>, JToken> Or()
			{
				var left = And();
				while (Accept("or"))
				{
					var l = left;
					var right = And();
					left = (i, v) => Truth(l(i, v)) || Truth(right(i, v));
				}
				return left;
			}

			private Func<JToken, IDictionary<string, JToken>, JToken> And()
			{
				var left = Not();
				while (Accept("and"))
				{
					var l = left;
					var right = Not();
					left = (i, v) => Truth(l(i, v)) && Truth(right(i, v));
				}
				return left;
			}

			private Func<JToken, IDictionary<string, JToken>, JToken> Not()
			{
				if (Accept("not"))
				{
					var operand = Not();
					return (i, v) => !Truth(operand(i, v));
				}
				var left = Primary();
				var op = Peek?.ToLowerInvariant();
				if (op != "eq" && op != "ne" && op != "gt" && op != "ge" && op != "lt" && op != "le")
				{
					return left;
				}
				_position++;
				var right = Primary();
				Func<int, bool> test = op switch
				{
					"eq" => c => c == 0,
					"ne" => c => c != 0,
					"gt" => c => c > 0,
					"ge" => c => c >= 0,
					"lt" => c => c < 0,
					_ => c => c <= 0
				};
				return (i, v) => test(Compare(left(i, v), right(i, v)));
			}

			private Func<JToken, IDictionary<string, JToken>, JToken> Primary()
			{
				var token = Peek ?? throw Invalid();
				_position++;
				if (token == "(")
				{
					var inner = Or();
					Expect(")");
					return inner;
				}
				if (token.StartsWith("'"))
				{
					JToken text = token.Substring(1, token.Length - 2).Replace("''", "'");
					return (i, v) => text;
				}
				if (char.IsDigit(token[0]) || token[0] == '-')
				{
					JToken number = double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? new JValue(d) : new JValue(token);
					return (i, v) => number;
				}
				switch (token.ToLowerInvariant())
				{
					case "true": return (i, v) => true;
					case "false": return (i, v) => false;
					case "null": return (i, v) => JValue.CreateNull();
				}
				if (Accept("("))
				{
					return Function(token.ToLowerInvariant());
				}
				return PathFrom(token);
			}

			private Func<JToken, IDictionary<string, JToken>, JToken> Function(string name)
			{
				var args = new List<Func<JToken, IDictionary<string, JToken>, JToken>> { Or() };
				while (Accept(","))
				{
					args.Add(Or());
				}
				Expect(")");
				Func<JToken, IDictionary<string, JToken>, string> arg(int n) => (i, v) => args.Count > n ? args[n](i, v)?.ToString() ?? string.Empty : throw Invalid();
				Func<JToken, IDictionary<string, JToken>, string> a = arg(0), b = arg(1);
				switch (name)
				{
					case "startswith": return (i, v) => a(i, v).StartsWith(b(i, v), StringComparison.OrdinalIgnoreCase);
					case "endswith": return (i, v) => a(i, v).EndsWith(b(i, v), StringComparison.OrdinalIgnoreCase);
					case "contains": return (i, v) => a(i, v).IndexOf(b(i, v), StringComparison.OrdinalIgnoreCase) >= 0;
					case "tolower": return (i, v) => a(i, v).ToLowerInvariant();
					case "toupper": return (i, v) => a(i, v).ToUpperInvariant();
					// Any function outside these five, such as OData's length or substring, is
					// rejected here with a 400, although the OData standard defines it.
					default: throw new TenantException(400, "BadRequest", $"Unknown function '{name}' in filter clause.");
				}
			}

			/// <summary>A path from the item (or from a lambda variable), possibly ending in any/all.</summary>
			private Func<JToken, IDictionary<string, JToken>, JToken> PathFrom(string first)
			{
				var names = new List<string> { first };
				while (Accept("/"))
				{
					var name = Peek ?? throw Invalid();
					_position++;
					if ((name.Equals("any", StringComparison.OrdinalIgnoreCase) || name.Equals("all", StringComparison.OrdinalIgnoreCase)) && Accept("("))
					{
						var variable = Peek;
						_position++;
						Expect(":");
						var body = Or();
						Expect(")");
						var collection = Reader(names);
						var any = name.Equals("any", StringComparison.OrdinalIgnoreCase);
						return (i, v) =>
						{
							var elements = collection(i, v) as JArray ?? new JArray();
							Func<JToken, bool> holds = e => Truth(body(i, new Dictionary<string, JToken>(v) { [variable] = e }));
							return any ? elements.Any(holds) : elements.All(holds);
						};
					}
					names.Add(name);
				}
				return Reader(names);
			}

			private static Func<JToken, IDictionary<string, JToken>, JToken> Reader(List<string> names)
			{
				return (i, v) => v.TryGetValue(names[0], out var start) ? Path(start, names.Skip(1)) : Path(i, names);
			}

			private static bool Truth(JToken value) => value is JValue v && v.Type == JTokenType.Boolean && (bool)v;
		}
	}
}
