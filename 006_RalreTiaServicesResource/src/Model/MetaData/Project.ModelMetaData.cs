/*
 * Exposes project metadata; Status is a single primitive entry, while CostIds is read as a
 * collection entry.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class Project : CodeBase
    {
        public PrimitiveMetaProperty Status => GetValueInternal(nameof(Status)) as PrimitiveMetaProperty;

        public CollectionMetaProperty CostIds => GetValueInternal(nameof(CostIds)) as CollectionMetaProperty;

   }
}
