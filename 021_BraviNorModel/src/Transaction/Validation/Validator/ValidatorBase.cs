/*
 * Base for validators that read transaction fields by schema field name. Validate runs the
 * subclass's PerformValidation and rewraps any exception it throws. GetFieldValue reads a field
 * through GetTransactionProperty, which searches the runtime type by reflection for the one
 * property whose MappedSchemaFieldAttribute names that field. Each property it finds goes into a
 * static cache shared by every validator and every thread.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Concurrent;

namespace BraviNor.Model.Transaction.Validation.Validator
{
	public abstract class ValidatorBase : IValidator
	{
		/// <summary>
		/// The outer key is the runtime transaction type and the inner key is the field name.
		/// Entries are only ever added and never removed.
		/// </summary>
		private static Lazy< ConcurrentDictionary<Type, ConcurrentDictionary<TransactionFieldName, PropertyInfo>> > _PropertyCache = new Lazy<ConcurrentDictionary<Type, ConcurrentDictionary<TransactionFieldName, PropertyInfo>>>( () => new ConcurrentDictionary<Type, ConcurrentDictionary<TransactionFieldName, PropertyInfo>>() );

		protected abstract IValidationResult PerformValidation<TTransaction>( TTransaction transaction ) where TTransaction : TransactionBase;

		public abstract bool IsBoundToField( TransactionFieldName fieldName );

		/// <summary>
		/// Null means one of the two levels is missing, so the caller must do a reflection lookup.
		/// </summary>
		private static PropertyInfo GetCachedProperty<TTransaction>( TTransaction transaction, TransactionFieldName fieldName ) where TTransaction : TransactionBase
		{
			var sourceType = transaction.GetType();

			// we can't simply like this because we don't know a-prori that a key exists for this type
			if ( ! _PropertyCache.Value.ContainsKey( sourceType ) || ! _PropertyCache.Value[ sourceType ].ContainsKey( fieldName ) )
				return null;

			return _PropertyCache.Value[ sourceType ][ fieldName ];
		}

		/// <summary>
		/// TryAdd lets concurrent callers race without throwing. The losing value is dropped, but
		/// both callers found the same property for the same type and field.
		/// </summary>
		private static void CacheProperty<TTransaction>( TTransaction transaction, TransactionFieldName fieldName, PropertyInfo propertyInfo ) where TTransaction : TransactionBase
		{
			if ( propertyInfo == null )
				throw new ArgumentNullException( "propertyInfo" );

			var sourceType = transaction.GetType();

			if ( !_PropertyCache.Value.ContainsKey( sourceType ) )
			{
				// always just add...
				_PropertyCache.Value.TryAdd( sourceType, new ConcurrentDictionary<TransactionFieldName, PropertyInfo>() );
			}

			if ( !_PropertyCache.Value[ sourceType ].ContainsKey( fieldName ) )
			{
				_PropertyCache.Value[ sourceType ].TryAdd( fieldName, propertyInfo );
			}
		}

		public IValidationResult Validate<TTransaction>( TTransaction transaction ) where TTransaction : TransactionBase
		{
			try
			{
				return PerformValidation( transaction );
			}
			catch ( System.Exception e )
			{
				// The message names the static type argument, not the runtime type. Called as
				// Validate<TransactionBase>, it reads 'TransactionBase' even for a ledger
				// transaction.
				throw new ApplicationException( GetType().Name + " : Failed to validate : '" + typeof( TTransaction ).Name + "'", e );
			}
		}

		protected TValue GetFieldValue<TValue, TTransaction>( TTransaction transaction, TransactionFieldName fieldName ) where TTransaction : TransactionBase
		{
			try
			{
				// A failed lookup, a wrong TValue, or a null value cast to a value type all end in
				// the same cast-failure message.
				return (TValue)GetTransactionProperty( transaction, fieldName ).GetValue( transaction );
			}
			catch ( System.Exception e )
			{
				throw new ApplicationException( string.Format( "Failed to cast field value to '{0}' : Fieldname '{1}'", typeof( TValue ).Name, fieldName ), e );
			}
		}

		/// <summary>
		/// Only public properties of the runtime type are searched.
		/// </summary>
		protected PropertyInfo GetTransactionProperty<TTransaction>( TTransaction transaction, TransactionFieldName fieldName ) where TTransaction : TransactionBase
		{
			// check the cache first..

			var found = GetCachedProperty( transaction, fieldName );
			if ( found != null )
				return found;

			// must use type of actual instance to get descriptor
			var properties = transaction.GetType()
										.GetProperties()
										.Where( prop => prop.HasAttributeWithValue<MappedSchemaFieldAttribute>( true, attrib => attrib.FieldName == fieldName ) );

			// Zero or several matches, such as two properties both mapped to VAT, skip the cache
			// and throw the bad-configuration exception below.
			if ( ( properties != null ) && ( properties.Count() == 1 ) )
			{
				found = properties.First();
				CacheProperty( transaction, fieldName, found );
				return found;
			}

			throw new ApplicationException( "Bad Configuration : expected type to have exactly one property bound to the schema field" );
		}
	}
}
