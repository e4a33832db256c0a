/*
 * Validators accept any TransactionBase subtype and report through IValidationResult.
 * IsBoundToField lets callers pick the validators responsible for a given field.
 */
using BraviNor.Model.Transaction.Validation;

namespace BraviNor.Model.Transaction.Validation.Validator
{
    /// <summary>
    /// Base <see cref="IValidator"/> interface
    /// </summary>
    public interface IValidator
    {
        IValidationResult Validate<TTransaction>(TTransaction transaction) where TTransaction: TransactionBase;
        bool IsBoundToField(TransactionFieldName fieldName);
    }
}
