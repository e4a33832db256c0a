/*
 * Attribute carrying a required name for a class or property, allowed once per target and
 * inherited by derived types.
 */
namespace RalreTia.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ValidationKeyAttribute : Attribute
    {
        public string Name { get; private set; }

        public ValidationKeyAttribute(string name)
        {
            // Empty and whitespace-only names are rejected too, still as ArgumentNullException.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            this.Name = name;
        }
    }
}
