/*
 * Collects the field-level failures found for one entity. The entity counts as valid exactly when
 * no field results are held. Every constructor copies the supplied results into a private list,
 * and the add and remove methods then change that list in place. Enumerating the object walks the
 * field results directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Components.Validation.DynamicSchema
{
    public class ValidationResult : IEnumerable<FieldValidationResult>
    {
        private IList<FieldValidationResult> _results;

        /// <summary>
        /// Any entry at all marks the entity invalid, whatever its message. For example, one added
        /// result makes Count 1 and IsValid false, and removing it makes IsValid true again.
        /// </summary>
        public bool IsValid => _results.Count < 1;
        public int Count => _results.Count;

        public ModelBase Entity { get; }

        public FieldValidationResult this[int i] => _results[i];

        public IEnumerable<FieldValidationResult> Results => _results.AsEnumerable();

        public ValidationResult(ModelBase entity) : this(entity, new List<FieldValidationResult>()) { }

        /// <summary>
        /// A null params array makes ToList throw before the main constructor runs.
        /// </summary>
        public ValidationResult(ModelBase entity, params FieldValidationResult[] results) : this(entity, results.ToList()) { }

        public ValidationResult(ModelBase entity, IEnumerable<FieldValidationResult> results)
        {
            _ = results ?? throw new ArgumentNullException(nameof(results));
            _results = results.ToList();
            // The entity is checked after the results are copied, so a null entity still throws
            // even when the results are valid.
            Entity = entity ?? throw new ArgumentNullException(nameof(entity));
        }

        public void AddResult(FieldValidationResult result)
        {
            _ = result ?? throw new ArgumentNullException(nameof(result));
            _results.Add(result);
        }

        public void AddResults(IEnumerable<FieldValidationResult> results)
        {
            _ = results ?? throw new ArgumentNullException(nameof(results));
            foreach (var result in results)
            {
                // Items are added without the null check that AddResult applies, so a null entry
                // is stored and counts as a failure.
                _results.Add(result);
            }
        }

        public void AddResults(params FieldValidationResult[] results) => AddResults(results.ToList());

        public bool RemoveResult(FieldValidationResult result) => _results.Remove(result);

        /// <summary>
        /// An index outside 0..Count-1 throws from the underlying list.
        /// </summary>
        public void RemoveResultAt(int index) => _results.RemoveAt(index);

        public IEnumerator<FieldValidationResult> GetEnumerator() => _results.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
