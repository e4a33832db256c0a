/*
 * Describes a collection-valued property: the metadata of its element and the allowed element
 * count range.
 */
namespace RalreTia.Services.Resource.Core.Model.MetaData
{
    public class CollectionMetaProperty : MetaProperty
    {
        public MetaProperty SubProperty { get; internal set; }

        public int MinimumCount { get; internal set; }

        public int MaximumCount { get; internal set; }
    }
}
