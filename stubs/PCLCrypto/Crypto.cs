// Stands in for PCLCrypto: PBKDF2 key derivation and AES-CBC with PKCS7 padding, handed on to the BCL
// (Rfc2898DeriveBytes, Aes). Callers pass no IV, so encryption and decryption use one fixed IV (16 zero bytes).
using System.Security.Cryptography;

namespace PCLCrypto
{
	/// <summary>The symmetric algorithms on offer.</summary>
	public enum SymmetricAlgorithm { AesCbcPkcs7 }

	/// <summary>Key derivation as the .NET Framework API offers it.</summary>
	public static class NetFxCrypto
	{
		/// <summary>PBKDF2 key derivation.</summary>
		public static DeriveBytes DeriveBytes { get; } = new DeriveBytes();
	}

	/// <summary>Ciphers as the WinRT API offers them.</summary>
	public static class WinRTCrypto
	{
		/// <summary>Opens symmetric algorithms.</summary>
		public static SymmetricKeyAlgorithmProviderFactory SymmetricKeyAlgorithmProvider { get; } = new SymmetricKeyAlgorithmProviderFactory();

		/// <summary>Encrypts and decrypts with a key.</summary>
		public static CryptographicEngine CryptographicEngine { get; } = new CryptographicEngine();
	}

	/// <summary>PBKDF2 (HMAC-SHA1) key derivation.</summary>
	public class DeriveBytes
	{
		/// <summary>Derives countBytes bytes from the password and salt over the given number of iterations.</summary>
		public byte[] GetBytes(string keyMaterial, byte[] salt, int iterations, int countBytes)
		{
			return Rfc2898DeriveBytes.Pbkdf2(keyMaterial, salt, iterations, HashAlgorithmName.SHA1, countBytes);
		}
	}

	/// <summary>Opens a symmetric algorithm.</summary>
	public class SymmetricKeyAlgorithmProviderFactory
	{
		/// <summary>The provider for the algorithm.</summary>
		public SymmetricKeyAlgorithmProvider OpenAlgorithm(SymmetricAlgorithm algorithm)
		{
			return new SymmetricKeyAlgorithmProvider();
		}
	}

	/// <summary>Makes keys for AES-CBC-PKCS7.</summary>
	public class SymmetricKeyAlgorithmProvider
	{
		/// <summary>A key over the key material (16, 24 or 32 bytes).</summary>
		public CryptographicKey CreateSymmetricKey(byte[] keyMaterial)
		{
			return new CryptographicKey((byte[])keyMaterial.Clone());
		}
	}

	/// <summary>An AES key.</summary>
	public class CryptographicKey
	{
		internal CryptographicKey(byte[] keyMaterial)
		{
			KeyMaterial = keyMaterial;
		}

		internal byte[] KeyMaterial { get; }
	}

	/// <summary>Encrypts and decrypts with AES-CBC-PKCS7 under the fixed IV.</summary>
	public class CryptographicEngine
	{
		private static readonly byte[] FixedIv = new byte[16];

		/// <summary>The data encrypted with the key.</summary>
		public byte[] Encrypt(CryptographicKey key, byte[] data)
		{
			using (var aes = Aes.Create())
			{
				aes.Key = key.KeyMaterial;
				return aes.EncryptCbc(data, FixedIv, PaddingMode.PKCS7);
			}
		}

		/// <summary>The data decrypted with the key; CryptographicException when the key or data is wrong.</summary>
		public byte[] Decrypt(CryptographicKey key, byte[] data)
		{
			using (var aes = Aes.Create())
			{
				aes.Key = key.KeyMaterial;
				return aes.DecryptCbc(data, FixedIv, PaddingMode.PKCS7);
			}
		}
	}
}
