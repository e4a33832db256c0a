using System.Runtime.CompilerServices;

namespace RalreTia.Services.Resource.Core.Annotations
{
    /// <summary>
    /// Attributes the generated request interfaces may carry.
    /// </summary>
    [CompilerGenerated]
    internal static class NamespaceDoc
    {
    }
}
