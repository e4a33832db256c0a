/*
 * Adds a single primitive Type entry to the metadata inherited from CodeBase.
 */
using System;
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class Cost : CodeBase
    {
        public PrimitiveMetaProperty Type => GetValueInternal(nameof(Type)) as PrimitiveMetaProperty;

    }
}
