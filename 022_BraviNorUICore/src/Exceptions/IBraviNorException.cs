/*
 * Contract for exceptions that expose an integer error code to callers.
 */
namespace BraviNor.UI.Core.Exceptions
{
    public interface IBraviNorException
    {
        int ErrorCode { get; }
    }
}
