/*
 * Turns a Swagger document into a flat dictionary keyed by dotted property paths such as
 * "Customer.address.street". GetSchemaAsync resolves the schema id, returns a cached result if one
 * exists, and otherwise fetches the text through the provider. If the fetch or the Swagger check
 * fails, it falls back to the configured default schema, and then to the JSON resources embedded
 * in the assembly. Each definition is flattened recursively; allOf members, $ref targets and array
 * items are inlined under the referencing name, and required names become an isRequired flag. The
 * service must be initialised before use, either by a config passed to the constructor or through
 * OnInitialise.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalreTia.Components;
using RalreTia.Services.Schema.AzureBlobStorage;
using RalreTia.Services.Schema.Extensions;

namespace RalreTia.Services.Schema.Overdrive
{
	public class OverdriveSchema: BaseService<OverdriveSchemaConfig>, ISchemaService
	{
		// swagger root properties
		private const string SWAGGER="swagger";
		private const string DEFINITIONS="definitions";

		// def attributes
		private const string X_SUPPORTED="x-supported";

		// property attributes
		private const string X_PROPERTIES="x-properties";
		private const string ALL_OF="allOf";
		private const string REF="$ref";
		private const string TYPE="type";
		private const string ARRAY="array";
		private const string ITEMS="items";

		// other property type names
		private const string PROPERTIES="properties";
		private const string REQUIRED="required";


		private ISchemaProvider _provider;
		private ICache _schemaCache;

		// Definition names whose references are being expanded on the current thread.
		[ThreadStatic] private static HashSet<string> _expandingReferences;

		public OverdriveSchema(ISchemaProvider provider, ICache schemaCache): this(provider,schemaCache, null) {}
		/// <summary>
		/// A non-null config is validated here and marks the service initialised at once. With no
		/// config, GetSchemaAsync throws until _isInitialised is set.
		/// </summary>
		public OverdriveSchema(ISchemaProvider provider, ICache schemaCache, OverdriveSchemaConfig config): base("SCHEMA_CONFIG","SchemaService")
		{
			_provider = provider ?? throw new ArgumentNullException(nameof(provider));
			_schemaCache = schemaCache ?? throw new ArgumentNullException(nameof(schemaCache));
			if (config!=null)
			{
				config.Validate();
				_config = config;
				_isInitialised  = true;
			}
		}

		protected override void OnInitialise()
		{
			// Hands the configuration source to the cache before any lookup uses it.
			_schemaCache.Initialise(_configProvider);
		}


		public async Task<IDictionary<string,JToken>> GetSchemaAsync(string schemaId=null)
		{
			if (!_isInitialised) throw new InvalidOperationException(Constants.ErrorServiceNotInitialised);

			// The resolved id is the cache key, so a null id and the default id share one entry.
			if (string.IsNullOrWhiteSpace(schemaId)) schemaId = _config.DefaultSchema;
			if (_schemaCache.TryGet<IDictionary<string,JToken>>(schemaId, out var resp))
			{
				return resp;
			}

			var data = await GetSchema(schemaId);

			var response = await Parse(schemaId, data);
			// The result is cached under the requested id even when it came from a fallback, so
			// later calls for that id reuse the fallback without asking the provider again.
			_schemaCache.AddOrUpdate(schemaId, response);

			return response;
		}


		private async Task<JObject> GetSchema(string schemaId)
		{
			JObject data;

			try
			{
				// An empty or non-object reply also ends up in the catch block, because
				// TryToJObject rejects it.
				var schemaText = await _provider.GetSchemaAsync(_config.BaseUri.ToString(), schemaId);
				// Check we now have a valid JSON object, or a failure is imminent
				if (!schemaText.TryToJObject(out data)) throw new JsonReaderException(Constants.ErrorSchemaParsingFailed);
			}
			catch (Exception ex)
			{
				Trace.TraceError(string.Format(Constants.ErrorFailureFallbackInitiated,schemaId,ex.Message));
				data = await FallbackToDefaultSchema(schemaId);
			}

			return data;
		}


		private async Task<JObject> FallbackToDefaultSchema(string schemaId)
		{
			// The recursion ends here. For example, id "a" fails, GetSchema(default) is tried, and
			// if that also fails this branch loads the embedded resources.
			if (schemaId == _config.DefaultSchema)
			{
				Trace.TraceWarning(Constants.WarnForceEmbeddedSchema);
				return await Task.FromResult(LoadEmbeddedGlobalSchema());
			}

			return await GetSchema(_config.DefaultSchema);
		}

		private async Task<IDictionary<string,JToken>> Parse(string schemaId, JObject data)
		{
			if (!IsSchemaValidSwagger(data))
			{
				Trace.TraceError(string.Format(Constants.ErrorSchemaInvalidSwagger,schemaId));
				data = await FallbackToDefaultSchema(schemaId);
			}

			var definitions = (JObject)data[DEFINITIONS];

			// Every key produced by a definition starts with that definition's name, so the
			// per-definition dictionaries combine into one.
			return definitions.Properties()
				.SelectMany(d => ParseDefinition(d, definitions))
				.ToDictionary(
					kvp => kvp.Key,
					kvp => kvp.Value
				);
		}


		private bool IsSchemaValidSwagger(JObject data)
		{
			var swaggerVersion = data[SWAGGER];
			// Accepts values such as "2.0" or "2". AllowDecimalPoint permits no sign or
			// surrounding whitespace, and a missing swagger property fails the check.
			return swaggerVersion != null && float.TryParse((swaggerVersion).ToString(), System.Globalization.NumberStyles.AllowDecimalPoint,System.Globalization.CultureInfo.InvariantCulture, out var _);
		}


		private IDictionary<string,JToken> ParseDefinition(JProperty def, JObject definitions)
		{
			var outDef = new Dictionary<string,JToken>();

			// Handle Def attribute x-supported
			var attr=def.Value[X_SUPPORTED];
			// A definition-level x-supported value is stored under the bare definition name.
			if (attr!=null)
				// Add '$entity.x-supported' as an valid entity member
				AddToSchema(def.Name, new JObject(new JProperty(X_SUPPORTED,attr)), outDef);

			// Parse definition property
			InternalParse(def.Value, def.Name, definitions, outDef, new List<string>());

			return outDef;
		}


		// ReSharper disable once CyclomaticComplexity
		// ReSharper disable once MethodTooLong
		private void InternalParse(JToken def, string name, JObject definitions, Dictionary<string,JToken> schema, IList<string> requiredElements)
		{
			// Construct the required elements
			if (def[REQUIRED] is JArray requiredElementList)
			{
				foreach (var child in requiredElementList)
				{
					// Required names are stored as full keys, so "Customer" with required ["id"]
					// gives "Customer.id". AddToSchema later matches that key and adds isRequired.
					var childName = GenerateKeyName(name, child.ToString());
					if (!requiredElements.Contains(childName)) requiredElements.Add(childName);
				}
			}

			// Process definition members
			if (def[ALL_OF] is JArray members)
			{
				// Each allOf member is parsed under the same name and shares the required list, so
				// the members' properties land on the same keys and are merged.
				foreach(JObject member in members)
					InternalParse(member, name, definitions, schema, requiredElements);

				return;
			}

			// Handle reference types
			var reference = def[REF];
			if (reference != null)
			{
				// "#/definitions/Address" becomes "Address"; a trailing slash is stripped first.
				var defName = GenerateReference(reference.ToString());

				// Parse referenced type, once per reference chain
				_expandingReferences = _expandingReferences ?? new HashSet<string>();
				// Add returns false when this definition is already being expanded further up the
				// same recursion on this thread, so self or mutual references are not expanded
				// again. The finally removes the name so a later, non-nested reference to it still
				// expands. The set is thread-static because the field is static.
				if (_expandingReferences.Add(defName))
				{
					// The target's members are keyed under the referencing name, not the target's
					// own name. For example, "Customer.address" referring to Address yields
					// "Customer.address.street".
					try { InternalParse(definitions[defName], name, definitions, schema, requiredElements); }
					finally { _expandingReferences.Remove(defName); }
				}

				// Handle custom properties in referenced type
				if (def[X_PROPERTIES] is JObject props)
				{
					// Each x-properties entry on the referencing node defaults x-supported to
					// true, then is added as name.entryName.
					foreach (var p in props.Properties())
					{
						var child = GenerateKeyName(name, p.Name);

						// Mark custom properties as x-supported
						if (p.Value[X_SUPPORTED]==null) p.Value[X_SUPPORTED]=true;

						//Add to schema
						AddToSchema(child, p.Value, schema, requiredElements);
					}
				}
				return;
			}

			// Handle Array references
			var type = def[TYPE];
			// The array node without its items is stored under its own name. Its items are then
			// parsed under that same name, so item members appear as name.child with no index.
			if (type != null && type.ToString().Equals(ARRAY))
			{
				// Add resulting non array object to schema
				AddToSchema(name, BuildArrayObject(def.DeepClone()), schema, requiredElements);
				// Process the rest of the definition as an object
				InternalParse(def[ITEMS], name, definitions, schema, requiredElements);
				return;
			}

			// Handle sub object references
			if (def[PROPERTIES] is JObject propertyList)
				// Process all child properties
				foreach(var child in propertyList.Properties())
					InternalParse(child.Value, GenerateKeyName(name, child.Name), definitions, schema, requiredElements);
				// Process value
			else
				AddToSchema(name, def,schema, requiredElements);
		}


		/// <summary>
		/// Receives a deep clone, so removing items leaves the source definition untouched. ToList
		/// materialises the matches before removal so the collection is not changed while it is
		/// being enumerated.
		/// </summary>
		private JToken BuildArrayObject(JToken def)
		{
			// Remove items from array type and return as a valid json value object.
			def.Children().OfType<JProperty>().Where(attr => attr.Name.Equals(ITEMS)).ToList().ForEach(attr => attr.Remove());
			return def;
		}


		private static string GenerateReference(string reference)
		{
			if(reference.EndsWith("/")) reference=reference.Substring(0,reference.Length-1);
			return reference.Substring(reference.LastIndexOf('/')+1);
		}


		private void AddToSchema(string key, JToken definition, Dictionary<string, JToken> schema, IList<string> requiredElements=null)
		{
			// The definition is cloned so that merges into the schema never alter the parsed
			// source document.
			var def = definition.DeepClone() as JObject;
			if(requiredElements!=null && requiredElements.Contains(key))
				// Let the provider know this element is required
				def.Merge(new JObject(new JProperty("isRequired", true)));

			// A key reached twice, for instance through several allOf members, has its definitions
			// merged.
			if(schema.ContainsKey(key))
				// Merge with existing definition
				(schema[key] as JObject).Merge(def);
			else
				//Add to schema, using key
				schema.Add(key, def);
		}


		private string GenerateKeyName(string parent, string child) => $"{parent}.{child}";


		private JObject LoadEmbeddedGlobalSchema(string resource=null)
		{
			var assembly = Assembly.GetExecutingAssembly();

			// With no resource name, every embedded resource ending in ".json" is loaded through a
			// recursive call and merged into one object.
			if (string.IsNullOrWhiteSpace(resource))
			{
				var schema = new JObject();
				var resources = assembly.GetManifestResourceNames().Where(res => res.EndsWith(".json"));
				var results = resources.Select(r => LoadEmbeddedGlobalSchema(r));

				foreach (var result in results)
				{
					schema.Merge(result);
				}

				return schema;
			}

			using (var stream = assembly.GetManifestResourceStream(resource))
			using (var streamReader = new System.IO.StreamReader(stream))
			{
				Trace.TraceInformation(string.Format(Constants.InfoLoadingEmbeddedSchema,resource));
				var globalSchema = streamReader.ReadToEnd();
				return JObject.Parse(globalSchema);
			}
		}

		/// <summary>
		/// baseConfig is not read here.
		/// </summary>
		protected override OverdriveSchemaConfig ConfigTransformer(JObject baseConfig) => new OverdriveSchemaConfig();
	}
}
