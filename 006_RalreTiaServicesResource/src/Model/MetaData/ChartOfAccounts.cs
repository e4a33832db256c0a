/*
 * Holds only a Name value, read by key through GetValueInternal and cast to PrimitiveMetaProperty,
 * or null when it has another type.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
	public class ChartOfAccounts : BaseMetaData
	{        	
		public RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty Name
		{
			get
			{
				return GetValueInternal("Name") as RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty;
			}
		}
	}
}
