namespace RalreTia.Services.Resource.Provider.Graph.Entities
{
    /// <summary>
    /// Holds the place of a namespace that other parts import.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
