using System.Runtime.CompilerServices;

namespace RalreTia.Services.Resource.Core.Interfaces
{
    /// <summary>
    /// Interfaces shared by the resource clients.
    /// </summary>
    [CompilerGenerated]
    internal static class NamespaceDoc
    {
    }
}
