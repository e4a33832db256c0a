/*
 * Extends Account with a Type value, so a Bank also carries currency, balance, parent account,
 * code and description.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class Bank : Account
    {
        public RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty Type
        {
            get
            {
                return GetValueInternal("Type") as RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty;
            }
        }
    }
}
