/*
 * Exposes notification metadata as four primitive entries, each read by name through the inherited
 * GetValueInternal.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class Notification : BaseMetaData
    {
        /// <summary>
        /// Each key comes from nameof, so renaming a property also changes the key it looks up.
        /// </summary>
        public PrimitiveMetaProperty Message => GetValueInternal(nameof(Message)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty MimeType => GetValueInternal(nameof(MimeType)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty Category => GetValueInternal(nameof(Category)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty Severity => GetValueInternal(nameof(Severity)) as PrimitiveMetaProperty;

   }
}
