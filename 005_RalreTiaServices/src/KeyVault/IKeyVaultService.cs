using System.Threading.Tasks;

namespace RalreTia.Services.KeyVault
{
    /// <summary>
    /// Key vault service interface
    /// </summary>
    public interface IKeyVaultService : IService
    {
        /// <summary>
        /// Adds a new key and returns that key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        Task<Key> AddAsync(Key key);
        /// <summary>
        /// Retrieves a key from key vault
        /// </summary>
        /// <param name="keyId"></param>
        /// <returns></returns>
        Task<Key> GetAsync(string keyId);
        /// <summary>
        /// Removes a key from key vault (if it doesn't exist, nothing is removed and false is returned)
        /// </summary>
        /// <param name="keyName"></param>
        /// <returns></returns>
        Task<bool> RemoveAsync(string keyName);
        /// <summary>
        /// Encrypts the provided payload using the key and returns the encrypted payload as a base64 string
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        Task<string> EncryptAsync(KeyMessage message);
        /// <summary>
        /// Decrypts the provided payload using the key and returns the decrypted payload as a base64 string
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        Task<string> DecryptAsync(KeyMessage message);
        /// <summary>
        /// Adds a new secret and returns that secret.
        /// </summary>
        /// <param name="secret"></param>
        /// <returns></returns>
        Task<Secret> AddSecretAsync(Secret secret);
        /// <summary>
        /// Retrieves a secret from key vault
        /// </summary>
        /// <param name="secretName"></param>
        /// <returns></returns>
        Task<Secret> GetSecretAsync(string secretName);
        /// <summary>
        /// Removes a secret from key vault (if it doesn't exist, nothing is removed and false is returned)
        /// </summary>
        /// <param name="secretName"></param>
        /// <returns></returns>
        Task<bool> RemoveSecretAsync(string secretName);
    }
}
