/*
 * Property metadata is kept as MetaProperty entries in a thread-safe dictionary keyed by name. The
 * internal setters fill it, and callers read it back through the fixed-name typed accessors or
 * through GetValue<T>. The schema name, the last-modified time and the Supported flag are plain
 * properties beside the dictionary. ToJson serialises the whole object with Newtonsoft.Json.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalreTia.Services.Resource.Core.Model.MetaData
{
    public abstract class BaseMetaData
    {
        private readonly IDictionary<string, MetaProperty> _values;

        /// <summary>
        /// Each accessor looks up a fixed key and casts with as, so both a missing key and an entry
        /// of the other MetaProperty subtype give null.
        /// </summary>
        public PrimitiveMetaProperty Discriminator => GetValueInternal("Discriminator") as PrimitiveMetaProperty;
        public PrimitiveMetaProperty Id => GetValueInternal("Id") as PrimitiveMetaProperty;
        public PrimitiveMetaProperty Created => GetValueInternal("Created") as PrimitiveMetaProperty;
        public PrimitiveMetaProperty LastModified => GetValueInternal("LastModified") as PrimitiveMetaProperty;
        public ComplexMetaProperty LastModifiedBy => GetValueInternal("LastModifiedBy") as ComplexMetaProperty;
        public ComplexMetaProperty ExtensionProperties => GetValueInternal("ExtensionProperties") as ComplexMetaProperty;
        public PrimitiveMetaProperty Schema => GetValueInternal("Schema") as PrimitiveMetaProperty;

        public string EntitySchema { get; protected set; }

        public DateTime? LastModifiedUTC { get; protected set; }

        public bool Supported { get; protected set; }

        public BaseMetaData()
        {
            _values = new ConcurrentDictionary<string, MetaProperty>();
        }

        /// <summary>
        /// A null value is ignored rather than stored; a non-null value replaces any entry already
        /// under the key.
        /// </summary>
        internal void AddUpdateValue(string key, MetaProperty value)
        {
            if (value != null)
                _values[key] = value;
        }

        internal void SetEntitySchema(string schema)
        {
            EntitySchema = schema;
        }

        internal void SetLastModifiedUTC(DateTime? lastModified)
        {
            LastModifiedUTC = lastModified;
        }

        internal void SetSupported(bool supported)
        {
            Supported = supported;
        }

        protected MetaProperty GetValueInternal(string key)
        {
            if (_values.ContainsKey(key))
                return _values[key];
            return null;
        }

        /// <summary>
        /// The cast uses as, so a T that does not match the stored entry's type gives null rather
        /// than throwing.
        /// </summary>
        public T GetValue<T>(string key) where T : MetaProperty
        {
            var value = GetValueInternal(key);
            return value as T;
        }

        public string ToJson()
        {
            // The default form is compact and leaves null members out of the JSON.
            return ToJson(Formatting.None, new JsonSerializerSettings {NullValueHandling = NullValueHandling.Ignore});
        }

        public string ToJson(Formatting formatting, JsonSerializerSettings settings)
        {
            return JsonConvert.SerializeObject(this, formatting, settings);
        }
    }
}
