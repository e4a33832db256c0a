/*
 * Platform parameter access. The generic interface adds a typed Parameter property on top of
 * GetParameter<T>.
 */
namespace BraviNor.UI.Core.Interfaces
{
    // Using middleware pattern
    public interface IPlatformParameters
    {
        T GetParameter<T>();
    }

    public interface IPlatformParameters<T> : IPlatformParameters
    {
        T Parameter { get; }
    }
}
