namespace BraviNor.Model.Transaction.Validation.Validator
{
    /// <summary>
    /// Binding helper of specific <see cref="IValidator"/> instance to known <see cref="TransactionFieldName"/>
    /// </summary>
    public interface IFieldValidator : IValidator
    {
        /// <summary>
        /// The one field whose failures this validator reports.
        /// </summary>
        TransactionFieldName BoundFieldName { get; }
    }
}
