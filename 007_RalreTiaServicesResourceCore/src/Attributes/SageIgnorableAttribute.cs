/*
 * Data-free marker attribute for properties; only its presence matters.
 */
using System;

namespace RalreTia.Services.Resource.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SageIgnorableAttribute : Attribute
    {
    }
}
