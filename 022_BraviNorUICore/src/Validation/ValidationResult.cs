/*
 * Describes one validation failure by message, offending value and property key, and can hold
 * further results beneath it. Indexing and enumeration walk those nested results, not the result
 * itself.
 */
using System.Collections.Generic;

namespace BraviNor.UI.Core.Validation
{
    public class ValidationResult : IEnumerable<ValidationResult>
    {
        public string Message { get; }
        public object Target { get; }
        public string Key { get; }
        public IList<ValidationResult> NestedResults { get; }

        public ValidationResult this[int i]
        {
            get { return NestedResults[i]; }
        }

        public ValidationResult(string message, object target, string key)
            : this(message, target, key, new List<ValidationResult>())
        {
        }

        public ValidationResult(string message, object target, string key, IList<ValidationResult> nestedValidationResults)
        {
            Message = message;
            Target = target;
            Key = key;
            // The caller's list is kept as given, not copied, so later changes to it show through
            // this result.
            NestedResults = nestedValidationResults;
        }

        public IEnumerator<ValidationResult> GetEnumerator()
        {
            return NestedResults.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
