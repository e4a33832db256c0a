/*
 * Holds one validation message with the object and key it refers to, plus an ordered list of child
 * results, so that failures can form a tree. The child list is copied at construction and can only
 * be read afterwards, through the indexer, NestedResults, or by enumerating the result itself.
 * Enumerating yields the children, not the result itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RalreTia.Components.Validation.DynamicSchema
{
    public class FieldValidationResult : IEnumerable<FieldValidationResult>
    {
        private IList<FieldValidationResult> _nestedResults;

        public string Message { get; }

        public object Target { get; }

        public string Key { get; }

        public FieldValidationResult this[int i] => _nestedResults[i];

        public IEnumerable<FieldValidationResult> NestedResults => _nestedResults.AsEnumerable();

        public FieldValidationResult(string message, object target, string key) : this(message, target, key, new List<FieldValidationResult>()) { }

        public FieldValidationResult(string message, object target, string key, IEnumerable<FieldValidationResult> nestedResults)
        {
            // A null child collection throws here. Use the three-argument constructor when there
            // are no children.
            _ = nestedResults ?? throw new ArgumentNullException(nameof(nestedResults));

            Message = message;
            Target = target;
            Key = key;
            _nestedResults = nestedResults.ToList();
        }

        public IEnumerator<FieldValidationResult> GetEnumerator() => _nestedResults.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
