/*
 * Lets any resource expose its currency without callers knowing its concrete type.
 */
namespace BraviNor.Model
{
    public interface ICurrencyMappedResource
    {
        string Currency { get; }
    }
}
