using System.Runtime.CompilerServices;

namespace RalreTia.Services.Resource.Core.Services
{
    /// <summary>
    /// Services of the resource SDK.
    /// </summary>
    [CompilerGenerated]
    internal static class NamespaceDoc
    {
    }
}
