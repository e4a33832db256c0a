/*
 * Abstract base for link-style metadata, giving derived classes such as Contact, Note and
 * Transaction the shared LinkId and LinkType entries.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
   public abstract class LinkBase : BaseMetaData
    {
        public PrimitiveMetaProperty LinkId => GetValueInternal(nameof(LinkId)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty LinkType => GetValueInternal(nameof(LinkType)) as PrimitiveMetaProperty;
   }
}
