namespace BraviNor.Model.Serialization.Converters
{
    /// <summary>
    /// Documents the namespace of the model's JSON converters, which the resource classes import.
    /// The resources need no converter of their own, so this class is all it holds.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
