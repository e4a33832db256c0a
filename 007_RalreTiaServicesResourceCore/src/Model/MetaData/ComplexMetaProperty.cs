/*
 * Describes a structured property whose nested properties are held by name in a thread-safe
 * dictionary that starts empty.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace RalreTia.Services.Resource.Core.Model.MetaData
{
    public class ComplexMetaProperty : MetaProperty
    {
        public IDictionary<string, MetaProperty> Children { get; }

        public ComplexMetaProperty()
        {
            Children = new ConcurrentDictionary<string, MetaProperty>();
        }
    }
}
