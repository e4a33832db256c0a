/*
 * Records a failed maximum-length check as a validation result that also carries the limit that
 * was exceeded. The shorter constructor starts an empty nested list; the longer passes the shared
 * message template to the base unformatted and stores the limit.
 */
using BraviNor.UI.Core.Interfaces;
using System.Collections.Generic;

namespace BraviNor.UI.Core.Validation
{
    public class MaxLengthValidationResult : 
        ValidationResult,
        IMaxLengthValidationResult
    {
        public MaxLengthValidationResult(
            int maxLength,
            object target,
            string key) : 
            this(maxLength, target, key, new List<ValidationResult>())
        {
        }

        public MaxLengthValidationResult(
            int maxLength,
            object target,
            string key,
            IList<ValidationResult> nestedValidationResults) :
            base(MaxLengthViolationMessage, target, key, nestedValidationResults)
        {
            MaxLength = maxLength;
        }

        public int MaxLength { get; private set; }

        public static string MaxLengthViolationMessage = "Field exceeds maximum length of {0}.";
    }
}
