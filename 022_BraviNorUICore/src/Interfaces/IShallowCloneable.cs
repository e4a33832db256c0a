namespace BraviNor.UI.Core.Interfaces
{
    /// <summary>
    /// Using extension methods
    /// </summary>
    public interface IShallowCloneable<T> where T : class
    {
        /// <summary>
        /// Shallow clone the specified instance.
        /// </summary>
        /// <param name="extend">Extend.</param>
        T ShallowClone(T extend = null);
    }
}
