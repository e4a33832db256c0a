/*
 * Extends the CodeBase metadata with the parent division identifier, looked up under its own
 * property name.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class Division : CodeBase
    {
        public PrimitiveMetaProperty ParentDivisionId => GetValueInternal(nameof(ParentDivisionId)) as PrimitiveMetaProperty;

    }
}
