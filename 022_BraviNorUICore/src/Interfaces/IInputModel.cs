namespace BraviNor.UI.Core.Interfaces
{
    /// <summary>
    /// Marks a model whose properties are edited on a form; their rules are given by
    /// InputModelAttribute.
    /// </summary>
    public interface IInputModel
    {
    }
}
