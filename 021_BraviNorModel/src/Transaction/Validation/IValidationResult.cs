/*
 * Outcome of validating a transaction: a validity flag plus the failure reasons behind it.
 */
using System.Collections.Generic;
using BraviNor.Model.Transaction.Validation.FailureReason;

namespace BraviNor.Model.Transaction.Validation
{
    public interface IValidationResult
    {
        bool IsValid { get; }
        IEnumerable<IFailureReason> FailureReasons { get; }
    }
}
