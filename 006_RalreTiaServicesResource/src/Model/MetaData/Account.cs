/*
 * Exposes an account's currency, balance and parent-account reference as read-only typed views
 * over values fetched by key through GetValueInternal, alongside the Code and Description
 * inherited from CodeBase.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
	public class Account : CodeBase
	{	
		public RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty Currency
		{
			get
			{
				// Returns null, not an exception, when the stored value is not a
				// PrimitiveMetaProperty.
				return GetValueInternal("Currency") as RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty;
			}
		}	
		public RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty Balance
		{
			get
			{
				return GetValueInternal("Balance") as RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty;
			}
		}
		public RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty ParentAccountId
		{
			get
			{
				return GetValueInternal("ParentAccountId") as RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty;
			}
		}    	
	}
}
