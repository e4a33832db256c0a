using System.Text;
using PCLCrypto;

namespace BraviNor.DataAccess.Cryptography
{
	/// <summary>
	/// AES-CBC with PKCS7 padding, using a key derived from a password and salt. The same password,
	/// salt, key length and iteration count must be used for both encryption and decryption.
	/// </summary>
	public static class Crypto
	{
		/// <summary>
		/// Creates the derived key based on a secret password and a salt value. Note that the salt value
		/// is "public" and does not add any additional security for the "secret" password. In other words,
		/// it will help against two users with identical secret passwords from having an identical
		/// encryption key, but firstly, it does not help against a brute-force attack on a single user
		/// and second, it will not help if two users intentionally use an identical secret password. Use
		/// the random encryption key instead if the salt value is the same and ensure that the password
		/// is truly secret.
		/// </summary>
		public static byte[] CreateDerivedKey(string password, byte[] salt, int keyLengthInBytes = 32, int iterations = 1000)
		{
			// PBKDF2-style derivation: 1000 iterations and a 32-byte key by default, which gives
			// AES-256.
			return PCLCrypto.NetFxCrypto.DeriveBytes.GetBytes(password, salt, iterations, keyLengthInBytes);
		}

		/// <summary>
		/// Uses AES to encrypt a byte array to an encrypted byte array.
		/// </summary>
		/// <param name="data">Bytes to be encrypted.</param>
		/// <param name="password">Password to be used with the Salt to generate an encryption key.</param>
		/// <param name="salt">Salt value to be used with the Password to generate an encryption key.</param>
		/// <returns>Encrypted value as byte array.</returns>
		public static byte[] EncryptAes(byte[] data, string password, byte[] salt)
		{
			// Create the encryption key
			var key = CreateDerivedKey(password, salt);

			//Create a crypto instance and set the mode and key
			var symAlgo = WinRTCrypto.SymmetricKeyAlgorithmProvider
				.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
			var cryptoKey = symAlgo.CreateSymmetricKey(key);


			//Encrypt!
			var encData = WinRTCrypto.CryptographicEngine.Encrypt(cryptoKey, data);

			return encData;
		}

		/// <summary>
		/// Uses AES to decrypt an encrypted byte array.
		/// </summary>
		/// <param name="data">Encrypted value to be decrypted.</param>
		/// <param name="password">Password to be used with the salt to generate the key</param>
		/// <param name="salt">Salt value to be used with the password to generate the key</param>
		/// <returns>Decrypted value.</returns>
		public static byte[] DecryptAes(byte[] data, string password, byte[] salt)
		{
			// Create the decryption key
			var key = CreateDerivedKey(password, salt);

			//Create a crypto instance and set the mode and key
			var symAlgo = WinRTCrypto.SymmetricKeyAlgorithmProvider
				.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
			var cryptoKey = symAlgo.CreateSymmetricKey(key);

			//Decrypt it!
			var decData = WinRTCrypto.CryptographicEngine.Decrypt(cryptoKey, data);

			return decData;
		}
	}
}
