/*
 * Extends Json.NET's default contract resolver so deserialization can also fill properties whose
 * setter is not public.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace RalreTia.Components.JsonNet.PrivateSettersContractResolvers
{
    /// <summary>
    /// Lets Json.NET set properties whose setter is private.
    /// </summary>
    public class PrivateSetterContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            // Properties that are already writable keep Json.NET's decision; only read-only ones
            // are checked again.
            if (!property.Writable)
            {
                property.Writable = member.IsPropertyWithSetter();
            }

            return property;
        }
    }
}
