using System.Linq;
using System.Collections.Generic;

namespace RalreTia.Services.KeyVault
{
    /// <summary>
    /// Supported key types
    /// </summary>
    public enum KeyType 
    {
        /// <summary>
        /// RSA type key
        /// </summary>
        RSA = 0,
    }

    /// <summary>
    /// Valid key operations for a given key
    /// </summary>
    public enum KeyOperation
    {
        /// <summary>
        /// Encryption operation for a given key
        /// </summary>
        ENCRYPT  = 0,

        /// <summary>
        /// Decryption operation for a given key
        /// </summary>
        DECRYPT  = 1
    }

    /// <summary>
    /// Key object containing metadata
    /// </summary>
    public class Key
    {
        /// <summary>
        /// Uri for the specific key version. Set by response only.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Name of the key
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Key type
        /// </summary>
        public KeyType KeyType { get; set; }
        /// <summary>
        /// Set of valid key operations
        /// </summary>
        public KeyOperation[] Ops { get; set; }
        /// <summary>
        /// Key constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="ops"></param>
        public Key(string name, KeyType type, IEnumerable<KeyOperation> ops)
        {
            // Id is left null because only a service response fills it in.
            Id = null;
            Name = name;
            KeyType = type;
            // Copies ops into an array, so later changes to the source sequence have no effect; a
            // null ops throws here.
            Ops = ops.ToArray();
        }
    }

    /// <summary>
    /// Secret object containing metadata
    /// </summary>
    public class Secret
    {
        /// <summary>
        /// Uri for the specific secret version. Set by response only.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Name of the secret
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Value of the secret
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Secret constructor
        /// </summary>
        /// <param name="name"></param>
        public Secret(string name, string value)
        {
            // Id is left null because only a service response fills it in.
            Id = null;
            Name = name;
            Value = value;
        }
    }

    /// <summary>
    /// Message wrapper for key vault operations
    /// </summary>
    public class KeyMessage
    {
        /// <summary>
        /// Used when no algorithm is given; Payload is expected to be base64 text.
        /// </summary>
        public const string DEFAULT_ALGORITHM = "RSA-OAEP";

        /// <summary>
        /// Uri for the specific key (with version)
        /// </summary>
        public string KeyId { get; set; }

        /// <summary>
        /// Algorithm to use for encrypt or decrypt
        /// </summary>
        public string Algorithm { get; set; }

        /// <summary>
        /// Base64 encoded bytes
        /// </summary>
        public string Payload { get; set; }

        /// <summary>
        /// KeyMessage constructor
        /// </summary>
        /// <param name="keyId"></param>
        /// <param name="algorithm"></param>
        /// <param name="payload"></param>
        public KeyMessage(string keyId, string payload, string algorithm = DEFAULT_ALGORITHM)
        {
            KeyId = keyId;
            Algorithm = algorithm;
            Payload = payload;
        }
    }

    /// <summary>
    /// Extension methods for key enums
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Returns the friendly name for a key operation
        /// </summary>
        /// <param name="op"></param>
        /// <returns></returns>
        public static string FriendlyName(this KeyOperation op)
        {
            // Gives the lower-case names for operations; an undefined enum value returns null.
            switch(op)
            {
                case KeyOperation.ENCRYPT:
                    return "encrypt";
                case KeyOperation.DECRYPT:
                    return "decrypt";
            }

            return null;
        }

        /// <summary>
        /// Returns the friendly name for a key type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string FriendlyName(this KeyType type)
        {
            // An undefined value returns null rather than throwing.
            switch(type)
            {
                case KeyType.RSA:
                    return "RSA";
            }

            return null;
        }
    }
}
