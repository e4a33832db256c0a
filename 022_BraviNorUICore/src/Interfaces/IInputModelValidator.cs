using System;
using System.Linq.Expressions;

namespace BraviNor.UI.Core.Interfaces
{
    /// <summary>
    /// The caller decides how a max-length failure is reported: the int passed to the callback is
    /// the limit, and its result is returned.
    /// </summary>
    public interface IInputModelValidator
    {
        /// <summary>
        /// Validate the specified model, propertyName and buildMaxLengthViolationResult.
        /// </summary>
        /// <returns>The validate.</returns>
        /// <param name="model">Model.</param>
        /// <param name="propertyName">Property name.</param>
        /// <param name="buildMaxLengthViolationResult">Build max length violation result.</param>
        /// <remarks>
        /// When exposing strong type binding via lambda
        /// source /(?<=Nominal=\()[a-zA-Z.>]* (?=\)/)/ 
        /// .replace all that some with ""
        /// quote all that with 
        /// keep .Net naming convention - camel casing
        /// </remarks>
        ModelValidationResult Validate(IInputModel model, string propertyName, Func<int, ModelValidationResult> buildMaxLengthViolationResult);
    }

    /// <summary>
    /// Has no access modifier, so it is internal to this assembly.
    /// </summary>
    interface IMaxLengthValidationResult
    {
        int MaxLength { get; }
    }
}
