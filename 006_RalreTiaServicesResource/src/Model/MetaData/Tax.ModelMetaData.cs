/*
 * Exposes tax metadata: a Rate entry and a ParentId entry, both primitive, on top of CodeBase.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class Tax : CodeBase
    {
        public PrimitiveMetaProperty Rate => GetValueInternal(nameof(Rate)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty ParentId => GetValueInternal(nameof(ParentId)) as PrimitiveMetaProperty;

   }
}
