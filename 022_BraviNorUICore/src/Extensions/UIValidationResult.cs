namespace BraviNor.UI.Core.Extensions
{
    /// <summary>
    /// The outcome of validating one field of a transaction for the control that shows it.
    /// </summary>
    public class UIValidationResult
    {
    }
}
