/*
 * Reports whether a property carries at least one attribute of the given type for which the
 * predicate holds. ValidatorBase uses it to find the property mapped to a schema field.
 */
using System.Reflection;
using System.Linq;

namespace BraviNor.Model.Transaction.Validation.Validator
{
	public static class PropertyInfoExtensions
	{
		public static bool HasAttributeWithValue<TAttribute>( this PropertyInfo propertyInfo, bool inherit, System.Predicate<TAttribute> hasValue ) where TAttribute : System.Attribute
		{
			var match = propertyInfo.GetCustomAttributes( typeof( TAttribute ), inherit )
									.Cast<TAttribute>()
									.Where( attrib => hasValue( attrib ) )
									.FirstOrDefault();

			return match != null;
		}
	}
}
