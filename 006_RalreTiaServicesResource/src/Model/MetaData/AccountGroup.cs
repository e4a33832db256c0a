/*
 * Gives read-only typed access to a group's chart-of-accounts id, name, items and parent group id;
 * each getter looks up the value under a key equal to its property name via GetValueInternal and
 * casts it.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
	public class AccountGroup : BaseMetaData
	{	
		public RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty ChartOfAccountsId
		{
			get
			{
				return GetValueInternal("ChartOfAccountsId") as RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty;
			}
		}	
		public RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty Name
		{
			get
			{
				return GetValueInternal("Name") as RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty;
			}
		}	
		public RalreTia.Services.Resource.Core.Model.MetaData.CollectionMetaProperty Items
		{
			get
			{
				// Items is the only collection-typed value here, and the as cast gives null if the
				// stored value is a primitive instead.
				return GetValueInternal("Items") as RalreTia.Services.Resource.Core.Model.MetaData.CollectionMetaProperty;
			}
		}
		public RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty ParentAccountGroupId
		{
			get
			{
				return GetValueInternal("ParentAccountGroupId") as RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty;
			}
		}      	
	}
}
