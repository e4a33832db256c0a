namespace RalreTia.Extensions
{
    public static partial class TaskExtensions
    {
        /// <summary>
        /// The empty result that lets a plain task reuse the value-returning timeout overload.
        /// </summary>
        private struct VoidReturn
        {
        }
    }
}
