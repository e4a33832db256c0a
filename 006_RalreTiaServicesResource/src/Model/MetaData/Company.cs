/*
 * Exposes a company's Name and BaseCurrency as read-only PrimitiveMetaProperty values, each
 * fetched by a key matching its property name through GetValueInternal.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class Company : BaseMetaData
    {
        public RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty Name
        {
            get
            {
                return GetValueInternal("Name") as RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty;
            }
        }
        public RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty BaseCurrency
        {
            get
            {
                // Null comes back when GetValueInternal returns null or a value of another type;
                // the as cast never throws.
                return GetValueInternal("BaseCurrency") as RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty;
            }
        }
    }
}
