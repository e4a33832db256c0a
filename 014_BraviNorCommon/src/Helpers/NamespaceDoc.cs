namespace BraviNor.Common.Helpers
{
    /// <summary>
    /// Documents the namespace of the shared helpers, which the remote resource request builder
    /// imports. It uses none yet, so this class is all it holds.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
