/*
 * Abstract base adding Code and Description getters shared by subclasses such as Account and,
 * through it, Bank; both read values by key via GetValueInternal.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
	public abstract class CodeBase : BaseMetaData
	{		
	
		public RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty Code
		{
			get
			{
				return GetValueInternal("Code") as RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty;
			}
		}	
		public RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty Description
		{
			get
			{
				return GetValueInternal("Description") as RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty;
			}
		}
     	
	}
}
