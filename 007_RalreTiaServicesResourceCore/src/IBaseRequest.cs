/*
 * Common request contract exposing the query options the request carries.
 */
namespace RalreTia.Services.Resource.Core
{
    public interface IBaseRequest
    {
        QueryOptions QueryOptions { get; }
    }
}
