/*
 * Converts between Excel workbook table rows read through Microsoft Graph and the program's model
 * objects. It builds the workbook path for a model type and strips query options the Excel
 * provider does not apply. It writes VerbRequest entities into a row's Values array, ordered by
 * the table's column headers. It reads a typed entity from a row by walking the type's properties.
 * Simple, enumerable and User-typed properties come from the column matching the camel-cased name
 * or an alternative name. Any other property type is built recursively from columns named prefix
 * plus delimiter plus child name. Conversion failures are collected per field and reported
 * together in one EntityTransformationException carrying the entity with defaults in the failed
 * fields.
 */
using Microsoft.Graph;
using Newtonsoft.Json.Linq;
using RalreTia.Extensions;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Attributes;
using RalreTia.Services.Resource.Core.Exceptions;
using RalreTia.Services.Resource.Core.Extensions;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Provider.Graph;
using RalreTia.Services.Resource.Provider.Graph.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using RalreTia.Components;

namespace RalreTia.Services.Resource.Provider.Excel
{
    public class ExcelTransformer : BaseTransformer
    {
        /// <summary>
        /// Method that returns the endpoint for the service provider
        /// </summary>
        /// <typeparam name="T">The entity model type</typeparam>
        /// <returns></returns>
        public override string Transform<T>(bool isSensitive = false)
        {
            var type = typeof(T);
            var dataFolder = ConfigurationValueResolver.ResolveConfigurationValue<string>(Constants.DATA_FOLDER, Constants.EXCEL_PATH);
            // Every verb type shares one sheet path inside the configured data folder. Any other
            // type gets its own file, named from the camel-cased type name plus the Excel
            // extension.
            return type.IsVerbType() ? Path.Combine(dataFolder, Constants.VERB_SHEET) : Path.Combine(dataFolder, type.Name.ToCamelCase() + $".{Constants.EXCEL_FILE_EXTENSION}");
        }

        /// <summary>
        /// Method to parse the query options
        /// </summary>
        /// <param name="options">The query options to parse</param>
        /// <param name="id">The optional Id of the record</param>
        /// <param name="isGetMethod">Indicates is this is a GET request or not</param>
        /// <returns></returns>
        public override QueryOptions ParseQueryOptions(QueryOptions options, string id = null, bool isGetMethod = true)
        {
            // Works on a clone, so the caller's options are left unchanged. Order by, select,
            // filter and top are dropped, and every other option type passes through untouched.
            var clone = QueryOptions.Clone(options);
            clone.Remove(QueryType.OrderBy);
            clone.Remove(QueryType.Select);
            clone.Remove(QueryType.Filter);
            clone.Remove(QueryType.Top);
            return clone;
        }

        /// <summary>
        /// Transforms an collection of Verb Request into a JSON item to send to the provider
        /// </summary>
        /// <param name="entities">Collection of Verb Requests</param>
        /// <param name="verbRequestHeaders">The headers from the workspace</param>
        /// <returns>The object version of the transformed object</returns>
        public WorkbookTableRow Transform(IEnumerable<VerbRequest> entities, IWorkbookTableColumnsCollectionPage verbRequestHeaders)
        {
            var verbProps = GetProperties(typeof(VerbRequest));
            // Keeps the table's column order, mapping each header to the VerbRequest property of
            // the same name ignoring case, or to null when none matches.
            var props = verbRequestHeaders.Select(c =>
                verbProps.FirstOrDefault(p => p.Name.Equals(c.Name, StringComparison.InvariantCultureIgnoreCase)));

            // Builds one inner list per entity, so several entities become several rows in one
            // Values array. For example, headers [id, note] where only Id matches give [[idValue,
            // ""]] for a single entity.
            var data = entities.Select(e =>
                props.Select(p => p == null ? string.Empty : GetPropertyValue(e, p)).ToList()).ToList();

            return new WorkbookTableRow
            {
                Values =  JToken.FromObject(data)
            };
        }

        /// <summary>
        /// Transforms an item located in Excel into a strongly type object.
        /// </summary>
        /// <typeparam name="T">The type of the object to build.</typeparam>
        /// <param name="row">Row within the Excel worksheet.</param>
        /// <param name="headers">Headers of the Excel worksheet</param>
        /// <returns>A T type version of the object transformed.</returns>
        public T Transform<T>(WorkbookTableRow row, IWorkbookTableColumnsCollectionPage headers) where T : ModelBase, new()
        {
            var entity = new T();
            var exceptions = new List<FieldTransformationException>();

            var objProps = GetProperties(typeof(T));
            foreach (var prop in objProps)
            {
                // Nullable wrappers are removed first, so an int? property is tested and converted
                // as int.
                var propType = prop.PropertyType.GetNonNullableType();
                var propName = prop.Name.ToCamelCase();

                try
                {
                    // IConvertible covers strings and primitives, and IEnumerable covers
                    // collections. User is converted from a single cell as well. Every other type
                    // is treated as a nested object spread over prefixed columns.
                    if (typeof(IConvertible).IsAssignableFrom(propType) || typeof(IEnumerable).IsAssignableFrom(propType)
                        || propType == typeof(User))
                    {
                        var value = GetStringBasedProperty(row, headers, prop, propName);
                        // A null result means no matching column, a blank cell or a read-only
                        // property. In that case the property keeps the value set by the
                        // constructor.
                        if (value != null)
                            prop.SetValue(entity, value);
                    }
                    else
                    {
                        prop.SetValue(entity, GetNestedEntity(row, headers, prop, propName, exceptions));
                    }
                }
                catch (FieldTransformationException ex)
                {
                    // The failed field gets its type's default and the error is kept, so the
                    // remaining properties are still converted.
                    prop.SetValue(entity, GetDefault(prop.PropertyType));
                    exceptions.Add(ex);
                }
            }

            // All failed fields, including those inside nested objects, are reported at once. The
            // message uses the row's id column, or "NO ID" when that column is missing or blank.
            if (exceptions.Any())
            {
                var entityId = GetEntityId(row, headers);
                throw new EntityTransformationException(string.Format(Graph.Constants.ErrorEntityFormatInvalid, $"{typeof(T).Name}", !string.IsNullOrWhiteSpace(entityId) ? entityId : "NO ID"), entity, exceptions.AsEnumerable());
            }

            return entity;
        }

        private object GetPropertyValue(VerbRequest verb, PropertyInfo prop)
        {
            var o = prop.GetValue(verb);
            // A DateTime, or a DateTime? holding a value, is written as text in
            // VerbBase.DATE_FORMAT. A null DateTime? is returned as null.
            if (prop.PropertyType == typeof(DateTime) || (prop.PropertyType == typeof(DateTime?) && ((DateTime?)o).HasValue))
            {
                return ((DateTime)o).ToString(VerbBase.DATE_FORMAT);
            }

            return o;
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private string GetEntityId(WorkbookTableRow row, IWorkbookTableColumnsCollectionPage headers)
        {
            var id = GetHeaderIndex(headers, "id");
            // Values holds a single row, so the cells are read from its first inner array. The
            // result is null when the table has no id column.
            return id.HasValue ? row.Values[0][id.Value]?.ToString() : null;
        }

        private object GetNestedEntity(WorkbookTableRow row, IWorkbookTableColumnsCollectionPage headers, PropertyInfo prop, string propNamePrefix, IList<FieldTransformationException> exceptions)
        {
            var type = prop.PropertyType;
            // Needs a parameterless constructor. The nested instance is always created and
            // assigned, even when none of its columns hold data.
            var instance = Activator.CreateInstance(type);

            var objProps = GetProperties(type);
            foreach (var o in objProps)
            {
                var propType = o.PropertyType.GetNonNullableType();
                // The column name grows with each level of nesting. For example, prefix "address"
                // and child "City" give "address" + DELIMINATOR + "city", and a deeper object adds
                // another delimiter and name.
                var propName = $"{propNamePrefix}{Constants.DELIMINATOR}{o.Name.ToCamelCase()}";

                if (typeof(IConvertible).IsAssignableFrom(propType) || typeof(IEnumerable).IsAssignableFrom(propType)
                    || propType == typeof(User))
                {
                    object value;

                    // Field errors are caught here and added to the shared list rather than
                    // thrown. This keeps the other nested fields converting, and Transform<T>
                    // still sees every error through the list.
                    try
                    {
                        value = GetStringBasedProperty(row, headers, o, propName);
                    }
                    catch (FieldTransformationException ex)
                    {
                        value = GetDefault(o.PropertyType);
                        exceptions.Add(ex);
                    }

                    if (value != null)
                        o.SetValue(instance, value);
                }
                else
                {
                    o.SetValue(instance, GetNestedEntity(row, headers, o, propName, exceptions));
                }
            }
            return instance;
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private object GetStringBasedProperty(WorkbookTableRow entityRow, IWorkbookTableColumnsCollectionPage entityHeaders, PropertyInfo prop, string name)
        {
            var index = GetHeaderIndex(entityHeaders, name, prop);
            if (index.HasValue)
            {
                var cell = entityRow.Values[0][index.Value];
                // A null cell, or one holding only whitespace, is treated as absent rather than
                // converted.
                if (cell != null && !string.IsNullOrWhiteSpace(cell.ToString()))
                {
                    if (prop.CanWrite)
                    {
                        var type = prop.PropertyType.GetNonNullableType();
                        return TypeConverter.ConvertToType(type, cell, name);
                    }
                }
            }

            return null;
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private int? GetHeaderIndex(IWorkbookTableColumnsCollectionPage entityHeaders, string name, PropertyInfo prop = null)
        {
            // The primary name is tried first. Alternative names from
            // AlternativeSchemaNamesAttribute are consulted only when a property is supplied and
            // the primary lookup fails.
            var column = entityHeaders.FindWorkTableColumn(name);
            var columnIndex = column?.Index;

            // locate alternative names if they exist
            if (!columnIndex.HasValue && prop != null)
            {
                var attribs = prop.GetCustomAttribute<AlternativeSchemaNamesAttribute>();
                if (attribs?.AlternativeNames != null && attribs.AlternativeNames.Any())
                {
                    column = entityHeaders.FindWorkTableColumn(attribs.AlternativeNames);
                    columnIndex = column?.Index;
                }
                else
                    return null;
            }
            return columnIndex;
        }
    }
}
