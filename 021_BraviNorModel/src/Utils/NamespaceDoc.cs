namespace BraviNor.Model.Utils
{
    /// <summary>
    /// Documents the namespace of the model's utilities, which the remote service client factory
    /// imports. It uses none yet, so this class is all it holds.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
