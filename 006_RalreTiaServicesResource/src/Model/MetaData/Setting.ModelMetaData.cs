/*
 * Exposes setting metadata with Domain, Name and Value entries, each read by its property name and
 * cast to a primitive entry.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class Setting : BaseMetaData
    {
        public PrimitiveMetaProperty Domain => GetValueInternal(nameof(Domain)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty Name => GetValueInternal(nameof(Name)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty Value => GetValueInternal(nameof(Value)) as PrimitiveMetaProperty;

   }
}
