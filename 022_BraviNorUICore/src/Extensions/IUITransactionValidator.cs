using BraviNor.Model.Transaction;

namespace BraviNor.UI.Core.Extensions
{
    /// <summary>
    /// The fieldName type comes from BraviNor.Model.Transaction, not from the static constants class
    /// of the same name, which cannot be used as a parameter type.
    /// </summary>
    public interface IUITransactionValidator
    {
        /// <summary>
        /// Gets UI validation results for field specific within a given transaction for UI component usage only i.e. Entry, etc.
        /// </summary>
        /// <remarks>
        /// Use this method when you want to validate a specific UI field given a UI information (DisplayName, Description) along with it's
        /// constraints i.e. Required, MaxLength
        /// </remarks>
        /// <returns>The field.</returns>
        /// <param name="transaction">Transaction.</param>
        /// <param name="fieldName">Field name.</param>
        UIValidationResult ValidateField(TransactionBase transaction, TransactionFieldName fieldName);
        
    }
}
