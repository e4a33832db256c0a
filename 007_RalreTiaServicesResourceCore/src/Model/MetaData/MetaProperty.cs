/*
 * Common base for property metadata: the CLR type, a description, a required flag and a support
 * flag, all settable only inside the assembly.
 */
using System;

namespace RalreTia.Services.Resource.Core.Model.MetaData
{
    public abstract class MetaProperty
    {
        public Type Type { get; internal set; }

        public string Description { get; internal set; }

        public bool IsRequired { get; internal set; }

        public bool Supported { get; internal set; }
    }
}
