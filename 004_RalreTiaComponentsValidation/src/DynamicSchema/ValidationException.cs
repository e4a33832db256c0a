/*
 * Exception that carries every per-entity ValidationResult from a batch, valid ones included.
 * ValidResults and InvalidResults filter that list each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalreTia.Components.Validation.DynamicSchema
{
    [Serializable]
    public class ValidationException : ApplicationException
    {
        private const string ResultsKey = "Results";

        public ValidationException(ValidationResult result) : this(new List<ValidationResult>() { result }) { }

        public ValidationException(List<ValidationResult> results)
        {
            // AsReadOnly wraps the caller's list rather than copying it, so later changes to that
            // list show through Results. A null list fails here.
            Results = results.AsReadOnly();
        }

        public IEnumerable<ValidationResult> Results { get; private set; }
        public IEnumerable<ValidationResult> ValidResults => Results.Where(r => r.IsValid);
        public IEnumerable<ValidationResult> InvalidResults => Results.Where(r => !r.IsValid);

    }
}
