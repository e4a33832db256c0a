/*
 * Describes a scalar property with a pattern string, a maximum length and a list of permitted
 * values.
 */
using System.Collections.Generic;

namespace RalreTia.Services.Resource.Core.Model.MetaData
{
    public class PrimitiveMetaProperty : MetaProperty
    {
        public string Pattern { get; internal set; }

        public int MaxLength { get; internal set; }

        public IList<object> PossibleValues { get; internal set; }
    }
}
