/*
 * Marks a property with alternative names, held as given; the constructor throws
 * ArgumentNullException only when the array itself is null.
 */
using System;

namespace RalreTia.Services.Resource.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AlternativeSchemaNamesAttribute : Attribute
    {
        public string[] AlternativeNames { get; private set; }

        public AlternativeSchemaNamesAttribute(string[] alternativeNames)
        {
            AlternativeNames = alternativeNames ?? throw new ArgumentNullException("alternativeNames");
        }
    }
}
