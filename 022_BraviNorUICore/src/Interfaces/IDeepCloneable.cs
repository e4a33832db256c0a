namespace BraviNor.UI.Core.Interfaces
{
    /// <summary>
    /// Using extension methods
    /// </summary>
    public interface IDeepCloneable<T> where T : class
    {
        /// <summary>
        /// Deep clone the specified instance.
        /// </summary>
        /// <param name="extend">Extend.</param>
        /// <returns name="cloned">Cloned.</returns>
        T DeepClone(T extend = null);
    }
}
