/*
 * Parameterless ApplicationException subtype with no message or data of its own.
 */
using System;

namespace BraviNor.Model
{
	public class CompanySelectionExpiredException : ApplicationException
	{
		public CompanySelectionExpiredException()
		{ }
	}
}
