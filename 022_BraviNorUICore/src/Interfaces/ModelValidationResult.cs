namespace BraviNor.UI.Core.Interfaces
{
    /// <summary>
    /// The outcome of validating one property of an input model.
    /// </summary>
    public class ModelValidationResult
    {
    }
}
