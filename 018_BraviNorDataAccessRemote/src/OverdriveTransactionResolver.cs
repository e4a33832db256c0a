/*
 * Sets the order of JSON properties and forces some to be written. A Json.NET contract resolver
 * takes the default property list for each type and gives every property an order, either from a
 * fixed name table or from a running index. Properties marked in the table are un-ignored and
 * written even when null or default. CreateProperties looks each property up through
 * TryFindPropertyOverride, which reads a lazily built immutable table shared by every resolver
 * instance.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using BraviNor.Common.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace BraviNor.DataAccess.Remote
{
    /// <summary>
    /// Custom resolver for serializing Overdrive transactions.
    /// </summary>
    public class OverdriveTransactionResolver : DefaultContractResolver
    {
        #region Overrides

        /// <summary>
        /// Provides custom JSON property creation for all Overdrive transaction types.
        /// </summary>
        /// <param name="type">The type of object we're inspecting.</param>
        /// <param name="memberSerialization">The mechanism for inspecting meta data attributes.</param>
        /// <returns>The collection of generated JSON properties to use during serialization.</returns>
        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            var jsonProperties = base.CreateProperties(type, memberSerialization);
            // Properties with no table entry are numbered from the property count upward. With 30
            // properties, for example, they get 30, 31 and so on, in the base list's order.
            int nonOrderedIndex = jsonProperties.Count;

            jsonProperties.ForEach((prop) =>
            {
                // Lookup uses the JSON PropertyName, so a property renamed by an attribute is
                // matched under its new name.
                if (TryFindPropertyOverride(prop, out var propertyOverride))
                {
                    prop.Order = propertyOverride.Order;

                    // A forced property overrides any ignore, NullValueHandling or
                    // DefaultValueHandling settings on the member, so its key is always present in
                    // the output.
                    if (propertyOverride.ForceJsonInclusion)
                    {
                        prop.Ignored = false;
                        prop.NullValueHandling = NullValueHandling.Include;
                        prop.DefaultValueHandling = DefaultValueHandling.Include;
                    }
                }
                else
                {
                    // With only 10 properties, an unmatched property gets order 10 and sorts
                    // beside the table's order 10.
                    prop.Order = nonOrderedIndex++;
                }
            });

            // OrderBy is stable, so properties with equal Order keep their order from the base
            // list.
            return jsonProperties.OrderBy(prop => prop.Order).ToList();
        }

        #endregion Overrides

        #region Private members

        /// <summary>
        /// A JSON property override definition.
        /// </summary>
        private class JsonPropertyOverride
        {
            #region Constructor

            /// <summary>
            /// Order is the sort key, and forceJsonInclusion defaults to false, so an entry only
            /// changes the order unless inclusion is asked for.
            /// </summary>
            public JsonPropertyOverride(int order, bool forceJsonInclusion = false)
            {
                Order = order;
                ForceJsonInclusion = forceJsonInclusion;
            }

            #endregion Constructor

            #region Properties

            public int Order { get; }

            public bool ForceJsonInclusion { get; }

            #endregion Properties
        }

        /// <summary>
        /// A mapping of JSON property override definitions, keyed on the JSON property name.
        /// </summary>
        private static readonly Lazy<IReadOnlyDictionary<string, JsonPropertyOverride>> propertyOverrides = new Lazy<IReadOnlyDictionary<string, JsonPropertyOverride>>(() =>
        {
            // The Lazy wrapper builds this dictionary once, on first use, and every resolver
            // instance shares it. The builder's Add throws on a duplicate key, so each name can
            // appear only once.
            var propertyOverrideBuilder = ImmutableDictionary.CreateBuilder<string, JsonPropertyOverride>();

            // Orders 1 to 12 place these names first.
            propertyOverrideBuilder.Add("LinkId", new JsonPropertyOverride(order: 1, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("LinkType", new JsonPropertyOverride(order: 2, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("DueDate", new JsonPropertyOverride(order: 3, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("Currency", new JsonPropertyOverride(order: 4, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("SupplierId", new JsonPropertyOverride(order: 5));
            propertyOverrideBuilder.Add("CostId", new JsonPropertyOverride(order: 6));
            propertyOverrideBuilder.Add("ExtensionProperties", new JsonPropertyOverride(order: 7));
            propertyOverrideBuilder.Add("Schema", new JsonPropertyOverride(order: 8));
            propertyOverrideBuilder.Add("AdditionalData", new JsonPropertyOverride(order: 9));
            propertyOverrideBuilder.Add("LastPaymentDate", new JsonPropertyOverride(order: 10));
            propertyOverrideBuilder.Add("OutstandingBalance", new JsonPropertyOverride(order: 11));
            propertyOverrideBuilder.Add("Status", new JsonPropertyOverride(order: 12));

            // Orders 13 to 25 follow the first group. Most of these names are forced into the
            // output.
            propertyOverrideBuilder.Add("Id", new JsonPropertyOverride(order: 13, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("Created", new JsonPropertyOverride(order: 14, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("Date", new JsonPropertyOverride(order: 15, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("LastModified", new JsonPropertyOverride(order: 16, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("LastModifiedBy", new JsonPropertyOverride(order: 17));
            propertyOverrideBuilder.Add("AccountId", new JsonPropertyOverride(order: 18, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("DivisionId", new JsonPropertyOverride(order: 19, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("ProjectId", new JsonPropertyOverride(order: 20, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("Reference", new JsonPropertyOverride(order: 21, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("Description", new JsonPropertyOverride(order: 22, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("Type", new JsonPropertyOverride(order: 23, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("NetAmount", new JsonPropertyOverride(order: 24, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("TaxAmounts", new JsonPropertyOverride(order: 25, forceJsonInclusion: true));

            // The high orders 998 and 999 keep these two after any property numbered by the
            // running index, unless a type has more than 997 properties.
            propertyOverrideBuilder.Add("OriginatorType", new JsonPropertyOverride(order: 998, forceJsonInclusion: true));
            propertyOverrideBuilder.Add("OriginatorId", new JsonPropertyOverride(order: 999, forceJsonInclusion: true));

            return propertyOverrideBuilder.ToImmutable();
        });

        /// <summary>
        /// Attempt to find a property override for a specific JSON property.
        /// </summary>
        /// <param name="property">The JSON property to get the override for.</param>
        /// <param name="propertyOverride">Associated JSON property override, if found.</param>
        /// <returns>True if we've found an override, otherwise false.</returns>
        private bool TryFindPropertyOverride(JsonProperty property, out JsonPropertyOverride propertyOverride)
        {
            propertyOverride = null;

            try
            {
                // A null or whitespace name skips the lookup and returns false.
                if (!string.IsNullOrWhiteSpace(property.PropertyName))
                {
                    // This is a linear scan with a culture-invariant, case-insensitive comparison,
                    // so "linkid" matches the key "LinkId". The indexer below then needs the
                    // stored key's exact casing, which is why foundKey is looked up rather than
                    // the property name.
                    var foundKey = propertyOverrides.Value.Keys.FirstOrDefault((key) => key.Equals(property.PropertyName, StringComparison.InvariantCultureIgnoreCase));

                    if (foundKey != null)
                    {
                        propertyOverride = propertyOverrides.Value[foundKey];
                    }

                    return propertyOverride != null;
                }
            }
            catch { }

            // It is also reached when the lookup throws, because the empty catch turns any
            // exception into "no override".
            return false;
        }

        #endregion Private members
    }
}
