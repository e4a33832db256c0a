/*
 * Holds note metadata: the inherited link entries plus one primitive Value entry.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class Note : LinkBase
    {
        public PrimitiveMetaProperty Value => GetValueInternal(nameof(Value)) as PrimitiveMetaProperty;

   }
}
