/*
 * Reports whether a member is a property with any setter, including a non-public one; other
 * members give false.
 */
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace RalreTia.Components.JsonNet.PrivateSettersContractResolvers
{
    internal static class MemberInfoExtensions
    {
        internal static bool IsPropertyWithSetter(this MemberInfo member)
        {
            return (member as PropertyInfo)?.GetSetMethod(true) != null;
        }
    }
}
