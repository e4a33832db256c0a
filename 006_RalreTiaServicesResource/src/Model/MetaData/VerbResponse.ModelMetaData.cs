/*
 * Adds to the VerbBase metadata a primitive State entry and a Messages collection entry.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class VerbResponse : VerbBase
    {
        public PrimitiveMetaProperty State => GetValueInternal(nameof(State)) as PrimitiveMetaProperty;
		
        public CollectionMetaProperty Messages => GetValueInternal(nameof(Messages)) as CollectionMetaProperty;
   }
}
