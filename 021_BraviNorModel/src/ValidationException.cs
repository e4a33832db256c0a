/*
 * Exception that carries the failure reasons of a validation result. The constructor throws an
 * ArgumentException whose message is "validationResult" if the result is null or has no reasons.
 * Every instance therefore holds a non-empty reason list when it is built.
 */
using Newtonsoft.Json;
using BraviNor.Model.Transaction.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviNor.Model
{
	public class ValidationException : System.Exception
	{
		public ValidationException(IValidationResult validationResult)
		{
			if (validationResult == null || !(validationResult.FailureReasons?.Any() ?? false))
			{
				throw new ArgumentException(nameof(validationResult));
			}
			this.FailureReasons = validationResult.FailureReasons;
		}
		public IEnumerable<Transaction.Validation.FailureReason.IFailureReason> FailureReasons { get; private set; }
	}
}
