/*
 * Collects the validation results of one check in a private list, and the collection counts as
 * invalid as soon as it holds any entry. Results are added one at a time or in batches, and can be
 * removed by instance or by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviNor.UI.Core.Validation
{
    public class ValidationResults : IEnumerable<ValidationResult>
    {
        IList<ValidationResult> _results;

        public bool IsInvalid
        {
            get { return _results.Count > 0; }
        }

        public int Count
        {
            get { return _results.Count; }
        }

        public ValidationResult this[int i]
        {
            get { return _results[i]; }
        }

        public ValidationResults() : this(new List<ValidationResult>())
        {
        }

        public ValidationResults(IEnumerable<ValidationResult> results)
        {
            if (results == null)
            {
                throw new ArgumentNullException("results");
            }

            // ToList takes a copy, so later changes to the caller's sequence do not reach this
            // collection.
            _results = results.ToList();
        }

        public ValidationResults(params ValidationResult[] results)
            : this(results.ToList())
        {
        }

        public void AddResult(ValidationResult result)
        {
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }

            // Only a null result is refused; the same instance may be added more than once, and
            // each copy counts toward IsInvalid.
            _results.Add(result);
        }

        public void AddResults(IEnumerable<ValidationResult> results)
        {
            if (results == null)
            {
                throw new ArgumentNullException("results");
            }

            foreach (var result in results)
            {
                _results.Add(result);
            }
        }

        public void AddResults(params ValidationResult[] results)
        {
            AddResults(results.ToList());
        }

        public bool RemoveResult(ValidationResult result)
        {
            // Matches by Equals, which neither result class overrides, so only the same instance
            // is removed; returns false if none matched.
            return _results.Remove(result);
        }

        public void RemoveResultAt(int index)
        {
            _results.RemoveAt(index);
        }

        public IEnumerator<ValidationResult> GetEnumerator()
        {
            return _results.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
