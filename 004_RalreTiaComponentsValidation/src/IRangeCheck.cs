namespace RalreTia.Components.Validation
{
    /// <summary>
    /// Represents a range to check against through IsInRange.
    /// </summary>
    /// <typeparam name="T">The type of value to check.</typeparam>
    public interface IRangeCheck<T>
    {
        /// <summary>
        /// Checks if a given value is within a predefined range.
        /// </summary>
        /// <param name="value">The value this check is checking against.</param>
        /// <returns>A <see cref="bool" /> which indicates if the value is in this range.</returns>
        bool IsInRange(T value);
    }


}
