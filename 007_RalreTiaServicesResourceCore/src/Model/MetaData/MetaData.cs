/*
 * Builds a BaseMetaData object from a JSON schema dictionary by reflecting over the model class
 * that shares the metadata type's name. FromSchema records the schema id, the UTC last-modified
 * time and the entity's supported flag. It then turns each public instance property into a
 * primitive, collection or complex meta property, read from the schema entry whose key joins
 * GetTypeName results with dots. Complex types recurse into their own properties, and concurrent
 * thread-pool tasks handle the properties.
 */
using Newtonsoft.Json.Linq;
using RalreTia.Attributes;
using RalreTia.Extensions;
using RalreTia.Services.Resource.Core.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Core.Model.MetaData
{
    public static class MetaData
    {
        private static readonly string IS_REQUIRED = "isRequired";
        private static readonly string X_SUPPORTED = "x-supported";
        private static readonly string DESCRIPTION = "description";
        private static readonly string PATTERN = "pattern";
        private static readonly string MAX_LENGTH = "maxLength";
        private static readonly string MAX_ITEMS = "maxItems";
        private static readonly string MIN_ITEMS = "minItems";
        private static readonly string ENUM = "enum";
        /// <summary>
        /// Holds the complex types being expanded on the current recursion path. Each level assigns
        /// a fresh set, which flows only into work started after it, such as the Task.Run calls
        /// below, so sibling branches never see each other's types.
        /// </summary>
        private static readonly AsyncLocal<HashSet<Type>> ComplexTypesInPath = new AsyncLocal<HashSet<Type>>();

        /// <summary>
        /// T must have a model class of the same name in the ".Model" namespace of T's own
        /// assembly or among the core models (Setting, VerbRequest), otherwise modelType is null and
        /// GetProperties throws.
        /// </summary>
        public static async Task<T> FromSchema<T>(string schemaId, IDictionary<string, JToken> schema, DateTime? lastModified) where T : BaseMetaData, new()
        {
            Type metaType = typeof(T);
            T meta = new T();

            Type modelType = LoadModelType(metaType);
            // Schema keys start from this name: if it is "verbRequest" and a property gives
            // "payload", the entry looked up is "verbRequest.payload".
            string typeName = GetTypeName(modelType);

            // A null value stays null; otherwise ToUniversalTime treats Local or Unspecified kinds
            // as local time.
            meta.SetLastModifiedUTC(lastModified?.ToUniversalTime());
            meta.SetEntitySchema(schemaId);
            // The entity's own entry sits under the bare type name, and when it is absent the
            // entity counts as supported.
            meta.SetSupported(IsEntitySupported(schema, typeName));

            PropertyInfo[] props = modelType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            // Select is lazy, so each task starts once, when Task.WhenAll enumerates them; the
            // tasks then call AddUpdateValue on the same meta concurrently.
            IEnumerable<Task> tasks = props.Select(prop => Task.Run(async () =>
            {
                string propTypeName = GetTypeName(prop);
                string schemaKey = $"{typeName}.{propTypeName}";

                // Order matters: string is both IConvertible and IEnumerable, and testing
                // primitives first keeps it out of the collection branch.
                if (IsPropertyAPrimitive(prop.PropertyType))
                {
                    meta.AddUpdateValue(prop.Name, CreatePrimitiveMetaProperty(schema, prop.PropertyType, schemaKey));
                }
                else if (IsPropertyACollection(prop.PropertyType))
                {
                    meta.AddUpdateValue(prop.Name, await CreateCollectionMetaProperty(schema, prop.PropertyType, schemaKey));
                }
                else
                {
                    meta.AddUpdateValue(prop.Name, await CreateComplexTypeMetaProperty(schema, prop.PropertyType, schemaKey));
                }
            }));

            await Task.WhenAll(tasks);

            return meta;
        }

        private static bool IsEntitySupported(IDictionary<string, JToken> schema, string schemaKey)
        {
            if (!schema.TryGetValue(schemaKey, out JToken token))
            {
                return true;
            }
            // A missing x-supported key, or one that cannot be read as bool, also gives true.
            return token.GetValueWithDefault(X_SUPPORTED, true);
        }

        /// <summary>
        /// First looks for "&lt;T's assembly name&gt;.Model.&lt;T's name&gt;" in T's assembly, then
        /// for "&lt;ModelBase's namespace&gt;.&lt;T's name&gt;" in ModelBase's assembly; it returns
        /// null when neither exists.
        /// </summary>
        private static Type LoadModelType(Type type)
        {
            return type.Assembly.GetType(type.Assembly.GetName().Name + ".Model." + type.Name)
                ?? typeof(ModelBase).Assembly.GetType(typeof(ModelBase).Namespace + "." + type.Name);
        }

        /// <summary>
        /// Returns null when the key is absent. Otherwise unset keys default to not required,
        /// supported, empty description and pattern, MaxLength -1 and null PossibleValues.
        /// </summary>
        private static PrimitiveMetaProperty CreatePrimitiveMetaProperty(IDictionary<string, JToken> schema, Type type, string schemaKey)
        {
            if (schema.TryGetValue(schemaKey, out JToken token))
            {
                return new PrimitiveMetaProperty()
                {
                    Type = type,
                    IsRequired = token.GetValueWithDefault(IS_REQUIRED, false),
                    Supported = token.GetValueWithDefault(X_SUPPORTED, true),
                    Description = token.GetValueWithDefault(DESCRIPTION, string.Empty),
                    MaxLength = token.GetValueWithDefault(MAX_LENGTH, -1),
                    Pattern = token.GetValueWithDefault(PATTERN, string.Empty),
                    PossibleValues = ExtractEnumValues(token)
                };
            }
            return null;
        }

        private static async Task<CollectionMetaProperty> CreateCollectionMetaProperty(IDictionary<string, JToken> schema, Type type, string schemaKey)
        {
            if (schema.TryGetValue(schemaKey, out JToken token))
            {
                // The element type is the array element or the first generic argument
                // (List<string> gives string), and it is read under the collection's own key.
                MetaProperty subProp = await CreateCollectionSubProperty(schema, type.IsArray ? type.GetElementType() : type.GenericTypeArguments[0], schemaKey);

                return new CollectionMetaProperty()
                {
                    Type = type,
                    SubProperty = subProp,
                    IsRequired = token.GetValueWithDefault(IS_REQUIRED, false),
                    Supported = token.GetValueWithDefault(X_SUPPORTED, true),
                    Description = token.GetValueWithDefault(DESCRIPTION, string.Empty),
                    MinimumCount = token.GetValueWithDefault(MIN_ITEMS, -1),
                    MaximumCount = token.GetValueWithDefault(MAX_ITEMS, -1)
                };
            }
            return null;
        }

        private static async Task<MetaProperty> CreateCollectionSubProperty(IDictionary<string, JToken> schema, Type type, string schemaKey)
        {
            // Uses the same primitive, collection, complex order as FromSchema, so string elements
            // become primitives.
            return (IsPropertyAPrimitive(type)) ? CreatePrimitiveMetaProperty(schema, type, schemaKey) :
                IsPropertyACollection(type) ? (MetaProperty)await CreateCollectionMetaProperty(schema, type, schemaKey) :
                await CreateComplexTypeMetaProperty(schema, type, schemaKey);
        }

        /// <summary>
        /// Unlike primitives and collections, a complex type always yields an object, with defaults
        /// when its key is missing, so its children are still walked unless the type already
        /// appears higher in the same path.
        /// </summary>
        private static async Task<ComplexMetaProperty> CreateComplexTypeMetaProperty(IDictionary<string, JToken> schema, Type type, string schemaKey)
        {
            // With no entry the object is not required and is supported; with an entry,
            // Description defaults to null instead of the empty string the other builders use.
            ComplexMetaProperty mProp = (!schema.TryGetValue(schemaKey, out JToken token)) ? new ComplexMetaProperty()
            {
                Type = type,
                IsRequired = false,
                Supported = true
            } : new ComplexMetaProperty()
            {
                Type = type,
                IsRequired = token.GetValueWithDefault(IS_REQUIRED, false),
                Supported = token.GetValueWithDefault(X_SUPPORTED, true),
                Description = token.GetValueWithDefault(DESCRIPTION, (string)null)
            };

            // Cycle guard: if type A has a property of type A, the outer call records {A}, and the
            // inner call finds A here and returns without children.
            HashSet<Type> path = ComplexTypesInPath.Value;
            if (path != null && path.Contains(type))
            {
                return mProp;
            }
            // A new set is assigned instead of mutating the shared one, so concurrent siblings
            // never alter each other's path.
            ComplexTypesInPath.Value = new HashSet<Type>(path ?? Enumerable.Empty<Type>()) { type };

            PropertyInfo[] childProps = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            IEnumerable<Task> tasks = childProps.Select(prop => Task.Run(async () =>
            {
                string propTypeName = GetTypeName(prop);
                string propSchemaKey = $"{schemaKey}.{propTypeName}";

                // Child keys extend the parent's, so "a.b" with child "c" becomes "a.b.c"; several
                // tasks write Children at once.
                mProp.Children[prop.Name] = (IsPropertyAPrimitive(prop.PropertyType)) ? CreatePrimitiveMetaProperty(schema, prop.PropertyType, propSchemaKey) :
                    IsPropertyACollection(prop.PropertyType) ? (MetaProperty)await CreateCollectionMetaProperty(schema, prop.PropertyType, propSchemaKey) :
                    await CreateComplexTypeMetaProperty(schema, prop.PropertyType, propSchemaKey);
            }));

            await Task.WhenAll(tasks);

            return mProp;
        }

        private static IList<object> ExtractEnumValues(JToken token)
        {
            // A missing key or an unconvertible value gives null.
            if (token.TryGetValue(ENUM, out List<object> values))
            {
                return values;
            }
            return null;
        }

        private static string GetTypeName(MemberInfo member)
        {
            // A ValidationKey attribute's Name replaces the camel-cased member name, for model
            // types and properties alike.
            ValidationKeyAttribute attr = member.GetCustomAttribute<ValidationKeyAttribute>();
            string name = member.Name.ToCamelCase();
            if (attr != null)
            {
                name = attr.Name;
            }
            return name;
        }

        private static bool IsPropertyAPrimitive(Type type)
        {
            // Value types (enums, DateTime, nullables) and IConvertible classes such as string
            // count as primitives, so structs are never walked into.
            return type.IsValueType || typeof(IConvertible).IsAssignableFrom(type);
        }

        private static bool IsPropertyACollection(Type type)
        {
            return typeof(IEnumerable).IsAssignableFrom(type);
        }
    }
}
