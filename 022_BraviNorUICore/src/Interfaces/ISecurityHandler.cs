/*
 * Hashes strings, with an overload that also takes a salt byte array.
 */
namespace BraviNor.UI.Core.Interfaces
{
    public interface ISecurityHandler
    {
        string GetHash(string value);
        string GetHash(string value, byte[] salt);
    }
}
