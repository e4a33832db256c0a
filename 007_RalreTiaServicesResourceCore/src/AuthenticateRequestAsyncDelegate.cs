/*
 * Delegate type for a callback that takes a RequestDetails and returns nothing.
 */
namespace RalreTia.Services.Resource.Core
{
    public delegate void AuthenticateRequestAsyncDelegate(RequestDetails details);
}
