/*
 * Maps model objects to and from SharePoint list items through Microsoft Graph, using reflection
 * over the model's properties. Writing flattens an object into the item's field dictionary:
 * convertible values are kept as they are, collections and User values are serialized to JSON, and
 * other objects are nested under delimited keys. Reading walks the same key scheme back into a new
 * model. Field conversion failures are gathered rather than thrown one by one, so a read fills
 * every field it can before raising a single entity error. Merge lays records read from the
 * sensitive list over the main ones, and ParseQueryOptions adapts caller query options to what
 * list requests accept.
 */
using Microsoft.Graph;
using Newtonsoft.Json;
using RalreTia.Extensions;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Exceptions;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Provider.Graph;
using RalreTia.Services.Resource.Provider.Graph.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using User = RalreTia.Services.Resource.Core.Model.User;

namespace RalreTia.Services.Resource.Provider.Sharepoint
{
    public class SharepointTransformer : BaseTransformer
    {
        /// <summary>
        /// Starts from an empty field dictionary and lets TransformProperties fill it; the runtime
        /// type is walked, so properties of a subclass passed as T are written too.
        /// </summary>
        public ListItem Transform<T>(T entity) where T : ModelBase
        {
            var listItem = new ListItem
            {
                Fields = new FieldValueSet
                {
                    AdditionalData = new Dictionary<string, object>()
                }
            };

            //Transform
            TransformProperties(entity, entity.GetType(), listItem);

            return listItem;
        }

        /// <summary>
        /// Builds the list name from the camel-cased type name, adds the verb prefix for verb
        /// types, then places it in the sensitive or the normal list name format.
        /// </summary>
        public override string Transform<T>(bool isSensitive = false)
        {
            Type type = typeof(T);
            string listName = type.Name.ToCamelCase();

            if (type.IsVerbType())
                listName = Constants.VERBS_PREFIX + listName;

            return string.Format(isSensitive ? Constants.LISTNAME_SENSITIVE_FORMAT : Constants.LISTNAME_FORMAT, listName);
        }

        /// <summary>
        /// Reads a list item into a model. An item of the sensitive list (isSensitive) holds only
        /// the sensitive fields; it is read the same way, and Merge lays it over the main record.
        /// </summary>
        public T Transform<T>(ListItem entity, bool isSensitive = false) where T : ModelBase, new()
        {
            // An item read without its fields has nothing to map, so null is returned instead of
            // an empty model.
            if (entity.Fields == null || entity.Fields.AdditionalData == null)
                return null;

            var result = new T();

            // Collects conversion errors from this level and, through GetNestedEntity, from nested
            // objects, so one bad field doesn't stop the rest from being read.
            var exceptions = new List<FieldTransformationException>();
            foreach (var prop in GetProperties(typeof(T)))
            {
                var propType = prop.PropertyType.GetNonNullableType();

                var key = Constants.PROPERTY_PREFIX + prop.Name.ToCamelCase();
                try
                {
                    // Strings, numbers, enums, dates, collections and User are leaves read from
                    // one field; any other type is treated as a nested object spread over several
                    // fields.
                    if (typeof(IConvertible).IsAssignableFrom(propType)
                        || typeof(System.Collections.IEnumerable).IsAssignableFrom(propType)
                        || propType == typeof(User))
                    {
                        object propValue = GetPropertyValue(entity, prop, key);
                        // A missing or blank field yields null, which leaves the property at the
                        // value new T gave it.
                        if (propValue != null)
                            prop.SetValue(result, propValue);
                    }
                    else
                    {
                        prop.SetValue(result, GetNestedEntity(entity, prop, key, exceptions));
                    }
                }
                catch (FieldTransformationException ex)
                {
                    // The failed property is reset to its type's default and the error is kept, so
                    // the loop goes on.
                    prop.SetValue(result, GetDefault(prop.PropertyType));
                    exceptions.Add(ex);
                }
            }

            if (exceptions.Any())
            {
                // The partial result travels with the exception, so callers can still use the
                // fields that were read; an item without an id is reported as NO ID.
                string id = GetEntityId(entity);
                throw new EntityTransformationException(
                    string.Format(Provider.Graph.Constants.ErrorEntityFormatInvalid,
                    typeof(T).Name, !string.IsNullOrWhiteSpace(id) ? id : "NO ID"), result, exceptions.AsEnumerable());
            }

            return result;
        }

        /// <summary>
        /// Lays each sensitive record over the main record with the same Id: every field the
        /// sensitive record holds (not null, not its type's default) replaces the main one, and
        /// nested objects are merged field by field. Sensitive records without a main record are
        /// dropped, so the result holds the main records only, in their order.
        /// </summary>
        public Task<IEnumerable<T>> Merge<T>(IEnumerable<T> main, IEnumerable<T> sensitive) where T : ModelBase
        {
            // Sensitive records without an Id are ignored, and when several share an Id only the
            // first one is used.
            var byId = sensitive.Where(s => s?.Id != null).GroupBy(s => s.Id).ToDictionary(g => g.Key, g => g.First());
            // The list holds the same objects as main, so the caller's main records are changed in
            // place and carry the merged values too.
            var merged = main.ToList();
            foreach (var entity in merged)
            {
                if (entity?.Id != null && byId.TryGetValue(entity.Id, out T fields))
                {
                    MergeProperties(entity, fields, entity.GetType());
                }
            }

            return Task.FromResult(merged.AsEnumerable());
        }

        public override QueryOptions ParseQueryOptions(QueryOptions options, string id, bool isGetMethod = true)
        {
            QueryOptions queryOptions = QueryOptions.Clone(options);

            //Remove unsupported query options
            queryOptions.Remove(QueryType.OrderBy);

            // Filters are only kept when an id is given, and in that case the id filter below is
            // added.
            if (string.IsNullOrWhiteSpace(id))
                queryOptions.Remove(QueryType.Filter);

            // Get requests select the fields so that the item comes back with the field values the
            // read path maps.
            if (isGetMethod)
                queryOptions.Add(QueryType.Select, "fields");

            // Ids are matched through the item's fields, and single quotes are doubled for OData,
            // so a'b becomes 'a''b'.
            if (!string.IsNullOrWhiteSpace(id))
                queryOptions.Add(QueryType.Filter, string.Concat("fields/", $@"{Constants.PROPERTY_PREFIX}id eq '{id.Replace("'", "''")}'"));

            return queryOptions;
        }

        /// <summary>
        /// Keys for top-level properties are the property prefix plus the camel-cased name; nested
        /// ones append the delimiter and the camel-cased name to the parent's key, so
        /// Address.Street ends up under the address key, then the delimiter, then street.
        /// </summary>
        private void TransformProperties(object entity, Type entityType, ListItem listItem, string namePrefix = null)
        {
            foreach (PropertyInfo prop in GetProperties(entityType))
            {
                object value = prop.GetValue(entity);
                Type propType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;

                // Null properties write no field, and a null nested object writes none of its
                // fields.
                if (value != null)
                {
                    string propertyName = string.IsNullOrWhiteSpace(namePrefix) ?
                        Constants.PROPERTY_PREFIX + prop.Name.ToCamelCase() :
                        $"{namePrefix}{Constants.DELIMINATOR}{prop.Name.ToCamelCase()}";

                    // String is checked here first because it is also IEnumerable; this order
                    // keeps strings from being serialized as JSON.
                    if (typeof(IConvertible).IsAssignableFrom(propType))
                        listItem.Fields.AdditionalData.Add(propertyName, value);
                    else if (typeof(System.Collections.IEnumerable).IsAssignableFrom(propType) || propType == typeof(User))
                        listItem.Fields.AdditionalData.Add(propertyName, JsonConvert.SerializeObject(value, Formatting.None,
                            new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore }));
                    else
                        TransformProperties(value, propType, listItem, propertyName);
                }
            }
        }


        /// <summary>
        /// Only writable properties are considered; a source value that is null or its type's
        /// default never overrides the target, so a sensitive record holding 0 or false leaves the
        /// main value unchanged.
        /// </summary>
        private void MergeProperties(object target, object source, Type type)
        {
            foreach (PropertyInfo prop in GetProperties(type).Where(p => p.CanWrite))
            {
                object value = prop.GetValue(source);
                Type propType = prop.PropertyType.GetNonNullableType();
                if (value == null || value.Equals(GetDefault(prop.PropertyType)))
                    continue;

                object current = prop.GetValue(target);
                // Nested objects are read as a whole even when the item holds none of their
                // fields, so they are merged rather than replaced.
                if (current != null && !typeof(IConvertible).IsAssignableFrom(propType)
                    && !typeof(System.Collections.IEnumerable).IsAssignableFrom(propType) && propType != typeof(User))
                    MergeProperties(current, value, propType);
                else
                    prop.SetValue(target, value);
            }
        }

        /// <summary>
        /// Looks the key up ignoring case. Returns null when the field is missing or blank, or when
        /// the property is read-only; otherwise it returns the value converted to the property's
        /// non-nullable type, with the key passed along to the converter.
        /// </summary>
        private object GetPropertyValue(ListItem entity, PropertyInfo prop, string key)
        {
            key = entity.Fields.AdditionalData.Keys.FirstOrDefault(a => a.Equals(key, StringComparison.InvariantCultureIgnoreCase));
            if (!string.IsNullOrEmpty(key))
            {
                object value = entity.Fields.AdditionalData[key];
                if (value != null && !string.IsNullOrWhiteSpace(value.ToString()) && prop.CanWrite)
                {
                    Type propType = prop.PropertyType.GetNonNullableType();
                    return Core.TypeConverter.ConvertToType(propType, value, key);
                }
            }

            return null;
        }

        /// <summary>
        /// Always returns a new instance, created through the type's parameterless constructor,
        /// even when the item holds none of its fields.
        /// </summary>
        private object GetNestedEntity(ListItem listItem, PropertyInfo prop, string propNamePrefix, IList<FieldTransformationException> exceptions)
        {
            Type propType = prop.PropertyType;
            object model = Activator.CreateInstance(propType);

            foreach (var nestedProp in GetProperties(propType))
            {
                Type nestedPropType = nestedProp.PropertyType.GetNonNullableType();

                string key = $"{propNamePrefix}{Constants.DELIMINATOR}{nestedProp.Name.ToCamelCase()}";
                if (typeof(IConvertible).IsAssignableFrom(nestedPropType)
                    || typeof(System.Collections.IEnumerable).IsAssignableFrom(nestedPropType)
                    || nestedPropType == typeof(User))
                {
                    object nestedPropValue;
                    try
                    {
                        // Conversion errors of nested leaves are caught here, so the caller's
                        // catch sees only top-level ones, while the shared list gathers both.
                        nestedPropValue = GetPropertyValue(listItem, nestedProp, key);
                    }
                    catch (FieldTransformationException ex)
                    {
                        nestedPropValue = GetDefault(nestedProp.PropertyType);
                        exceptions.Add(ex);
                    }

                    if (nestedPropValue != null)
                        nestedProp.SetValue(model, nestedPropValue);
                }
                else
                {
                    // Deeper objects repeat the scheme, using the key built so far as the prefix.
                    nestedProp.SetValue(model, GetNestedEntity(listItem, nestedProp, key, exceptions));
                }
            }

            return model;
        }

        private string GetEntityId(ListItem entity)
        {
            // Unlike field reads, this lookup is case-sensitive and takes only the exact prefixed
            // id key.
            if (entity.Fields.AdditionalData.TryGetValue(Constants.PROPERTY_PREFIX + "id", out object id))
                return id.ToString();

            return null;
        }
    }
}
