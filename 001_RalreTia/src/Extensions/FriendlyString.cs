namespace RalreTia.Extensions
{
    using System;

    /// <summary>
    /// Gives an enum member its wire name, e.g. "$filter" or "https"; read by <see cref="EnumExtensions.FriendlyString"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class FriendlyString : Attribute
    {
        public FriendlyString(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
