/*
 * Adds Date, Type and Subject getters to what LinkBase provides, each reading the value stored
 * under its own name via GetValueInternal and casting it to PrimitiveMetaProperty.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class Communication : LinkBase
    {
        public RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty Date
        {
            get
            {
                // Date comes back as a generic PrimitiveMetaProperty rather than a date type; this
                // getter does no date conversion.
                return GetValueInternal("Date") as RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty;
            }
        }
        public RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty Type
        {
            get
            {
                return GetValueInternal("Type") as RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty;
            }
        }      
        public RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty Subject
        {
            get
            {
                return GetValueInternal("Subject") as RalreTia.Services.Resource.Core.Model.MetaData.PrimitiveMetaProperty;
            }
        }
    }
}
