namespace BraviNor.Model.DataSet
{
    /// <summary>
    /// Documents the namespace of the company dataset types, which the transaction service imports.
    /// The dataset is described by Company.DatasetMetadata, so this class is all it holds.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
