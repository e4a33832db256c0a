/*
 * Metadata exposing five read-only primitive meta properties. Each is looked up by its own name,
 * the key FromSchema passes to AddUpdateValue, and a stored value of another kind yields null
 * through the as cast.
 */
namespace RalreTia.Services.Resource.Core.Model.MetaData
{
    public class VerbBase : BaseMetaData
    {
        public PrimitiveMetaProperty UserId
        {
            get => GetValueInternal(nameof(UserId)) as PrimitiveMetaProperty;
        }

        public PrimitiveMetaProperty ClientId
        {
            get => GetValueInternal(nameof(ClientId)) as PrimitiveMetaProperty;
        }

        public PrimitiveMetaProperty Verb
        {
            get => GetValueInternal(nameof(Verb)) as PrimitiveMetaProperty;
        }

        public PrimitiveMetaProperty Payload
        {
            get => GetValueInternal(nameof(Payload)) as PrimitiveMetaProperty;
        }

        public PrimitiveMetaProperty Hash
        {
            get => GetValueInternal(nameof(Hash)) as PrimitiveMetaProperty;
        }
    }
}
