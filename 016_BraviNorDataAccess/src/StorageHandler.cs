/*
 * Keeps string secrets as properties on the first Xamarin.Auth account found for a service name,
 * and keeps files in PCLStorage local storage, encrypted with Crypto's AES. Every write encrypts
 * and every read decrypts with a GUID password and a 16-byte salt, which are themselves stored in
 * the secure store under service "BraviNor" and cached per instance after first use. Text is
 * turned into UTF-16 bytes before encryption. SaveFile, RetrieveFile, DeleteFolder and the
 * three-argument DeleteFile catch errors and return false or null, while WriteBytesToFile,
 * ReadBytesFromFile and FileExists wrap errors in ApplicationException.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BraviNor.DataAccess.Interfaces;
using Xamarin.Auth;
using PCLStorage;
using System.Text;
using System.IO;
using BraviNor.DataAccess.Cryptography;
using FileAccess = PCLStorage.FileAccess;

namespace BraviNor.DataAccess
{
	public class StorageHandler : IStorageHandler
	{
		/// <summary>
		/// A delete-all in DeleteSecureValue skips these two property names, so wiping service
		/// "BraviNor" keeps the password and salt and files written before stay decryptable.
		/// </summary>
		private const string ENCRYPT_KEY = "encryptKey";
		private const string ENCRYPT_SALT = "encryptSalt";
		/// <summary>
		/// Passing this as the key to DeleteSecureValue means every property except the two above,
		/// so a secret stored under the name "all" cannot be deleted on its own.
		/// </summary>
		private const string ALL_KEYS = "all";

		private string _pass;
		private byte[] _salt;

		/// <summary>
		/// The first file writes run concurrently (a dataset sync saves its lists together), so the
		/// password and salt are looked up or created under one lock, or each writer makes its own.
		/// </summary>
		private static readonly object _keyLock = new object();

		/// <summary>
		/// Created once on first use and saved under service "BraviNor", whatever appName the callers
		/// use; if the stored value is ever lost, a new GUID is made and files written before can
		/// no longer be decrypted.
		/// </summary>
		private string Pass
		{
			get
			{
				// The null test runs inside the lock, so two first callers cannot each create and
				// save a different GUID; because _keyLock is static this also serializes lookups
				// across instances, though each instance caches its own _pass.
				lock (_keyLock) if (_pass == null)
				{
					var pass = RetrieveSecureValue("BraviNor", ENCRYPT_KEY);
					if (string.IsNullOrEmpty(pass))
					{
						pass = Guid.NewGuid().ToString();
						SaveSecureValue("BraviNor", ENCRYPT_KEY, pass);
					}

					_pass = pass;
				}
				return _pass;
			}
		}
		private byte[] Salt
		{
			get
			{
				lock (_keyLock) if (_salt == null)
				{
					var saltStr = RetrieveSecureValue("BraviNor", ENCRYPT_SALT);
					if (string.IsNullOrEmpty(saltStr))
					{
						// 16 random bytes encode to a 24-character Base64 string; the raw array is
						// cached directly, so the first call does not decode what it just encoded.
						var salt = new byte[16];
						using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
						{
							rng.GetBytes(salt);
						}
						saltStr = Convert.ToBase64String(salt);
						SaveSecureValue("BraviNor", ENCRYPT_SALT, saltStr);
						_salt = salt;
					}
					else
					{
						_salt = Convert.FromBase64String(saltStr);
					}
				}
				return _salt;
			}
		}

		/// <summary>
		/// Returns the same salt the file encryption uses, creating and storing it on the first
		/// call.
		/// </summary>
		public byte[] RetrieveSalt()
		{
			return Salt;
		}

		/// <summary>
		/// Removes all values in secure storage.
		/// </summary>
		public void DeleteAllSecureValues(string appName)
		{
			DeleteSecureValue(appName, ALL_KEYS);
		}

		/// <summary>
		/// Deletes the secure value.
		/// </summary>
		public void DeleteSecureValue(string appName, string key)
		{
			var storage = AccountStore.Create();
			// Only the first account for the service is touched; when no account exists, nothing
			// is removed or saved.
			var account = storage.FindAccountsForService(appName).FirstOrDefault();
			if (storage != null && account != null)
			{
				// ToList copies the entries so properties can be removed while looping; with no
				// properties, the call falls through to the ContainsKey branch, which finds
				// nothing.
				if (key == ALL_KEYS && account.Properties.Count > 0)
				{
					foreach (var item in account.Properties.ToList())
					{
						if (item.Key != ENCRYPT_KEY && item.Key != ENCRYPT_SALT)
						{
							account.Properties.Remove(item.Key);
						}
					}
				}
				else if (account.Properties.ContainsKey(key))
				{
					account.Properties.Remove(key);
				}
				// The account is saved back even when nothing was removed.
				storage.Save(account, appName);
			}
		}

		/// <summary>
		/// Saves the secure value.
		/// </summary>
		public void SaveSecureValue(string appName, string key, string value)
		{
			var storage = AccountStore.Create();
			var account = storage.FindAccountsForService(appName).FirstOrDefault();
			if (account == null)
			{
				// Username is a fixed placeholder; every value is held in Properties.
				account = new Account { Username = "not_needed" };
			}
			// Adds or overwrites, so saving an existing key replaces its value.
			if (!account.Properties.ContainsKey(key))
			{
				account.Properties.Add(key, value);
			}
			else
			{
				account.Properties[key] = value;
			}

			AccountStore.Create().Save(account, appName);
		}

		/// <summary>
		/// Returns the value in secure storage associated with the key provided or null.
		/// </summary>
		/// <param name="key">Key.</param>
		public string RetrieveSecureValue(string appName, string key)
		{
			var storage = AccountStore.Create();
			var account = storage.FindAccountsForService(appName).FirstOrDefault();
			if(account == null)
			{
				// Null for a missing account or key; Pass and Salt treat null like an empty string
				// and create a new value.
				return null;
			}
			if (!account.Properties.ContainsKey(key))
			{
				return null;
			}
			return account.Properties[key];
		}

		/// <summary>
		/// Converts an image from to a local encrypted file
		/// </summary>
		/// <returns>Image path.</returns>
		/// <param name="imageBytes">Immage bytes.</param>
		/// <param name="fileName">File name.</param>
		/// <param name="replace">if set to <c>true</c> replace.</param>
		public async Task<string> SaveImage(string appName, string folderName, string fileName, byte[] imageBytes, bool replace = true)
		{
			return await SaveBytes(appName, folderName, fileName, imageBytes, replace);
		}

		/// <summary>
		/// The appName folder is always created, but when folderName is non-empty the file goes in
		/// folderName directly under local storage, not inside appName. An existing file of the
		/// same name is replaced.
		/// </summary>
		private async Task<string> SaveBytes(string appName, string folderName, string fileName, byte[] bytes, bool replace = true)
		{
			//Encrypt the bytes
			var encrypted = Crypto.EncryptAes(bytes, Pass, Salt);

			//Get the local folder
			var rootFolder = FileSystem.Current.LocalStorage;
			var folder = await rootFolder.CreateFolderAsync(appName, CreationCollisionOption.OpenIfExists);
			if (!string.IsNullOrEmpty(folderName))
			{
				folder = await rootFolder.CreateFolderAsync(folderName, CreationCollisionOption.OpenIfExists);
			}

			//Create a local file
			var imgFile = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);

			//Write bytes to local file
			using (var s = await imgFile.OpenAsync(FileAccess.ReadAndWrite))
			{
				// AES-CBC with PKCS7 pads to whole 16-byte blocks, so 6 plaintext bytes become 16
				// encrypted bytes and 16 become 32.
				s.Write(encrypted, 0, encrypted.Length);
			}

			// A path in this form can be passed to DeleteImage.
			return Path.Combine(folder.Path, fileName);
		}

		/// <summary>
		/// Renames an Image
		/// </summary>
		/// <returns>Image path.</returns>
		/// <param name="originalFileName">Existing file name.</param>
		/// <param name="fileName">File name.</param>
		public async Task<string> RenameImage(string appName, string folderName, string originalFileName, string fileName)
		{
			var rootFolder = FileSystem.Current.LocalStorage;
			var folder = await rootFolder.CreateFolderAsync(appName, CreationCollisionOption.OpenIfExists);
			if (!string.IsNullOrEmpty(folderName))
			{
				folder = await rootFolder.CreateFolderAsync(folderName, CreationCollisionOption.OpenIfExists);
			}

			var file = await folder.GetFileAsync(originalFileName);
			// Nothing is caught here, so a failed lookup or rename reaches the caller; an existing
			// file named fileName is replaced.
			await file.RenameAsync(fileName, NameCollisionOption.ReplaceExisting);
			return Path.Combine(folder.Path, fileName);
		}

		/// <summary>
		/// Loads the image bsytes from local file
		/// </summary>
		/// <returns>The image bytes.</returns>
		/// <param name="fileName">File path.</param>
		public async Task<byte[]> LoadImage(string appName, string folderName, string fileName)
		{
			return await LoadBytes(appName, folderName, fileName);
		}

		/// <summary>
		/// Follows SaveBytes' folder choice, but the appName folder must exist even when folderName
		/// is used. Any exception in lookup, reading or decryption is swallowed and null returned,
		/// so callers cannot tell a missing file from a failed decryption.
		/// </summary>
		private async Task<byte[]> LoadBytes(string appName, string folderName, string fileName)
		{
			byte[] bytes = null;
			byte[] decrypted = null;
			try
			{
				//Get the local folder
				var rootFolder = FileSystem.Current.LocalStorage;
				var folder = await rootFolder.GetFolderAsync(appName);
				if (!string.IsNullOrEmpty(folderName))
				{
					folder = await rootFolder.GetFolderAsync(folderName);
				}

				//Retrieve it
				var imgFile = await folder.GetFileAsync(fileName);
				using (var s = await imgFile.OpenAsync(FileAccess.Read))
				{
					// Read may return fewer bytes than asked, so the loop advances the offset: a
					// 48-byte file read as 32 then 16 moves totalBytesRead to 32 and then 48, and
					// totalBytesToRead to 16 and then 0.
					bytes = new byte[s.Length];
					int totalBytesToRead = (int)s.Length;
					int totalBytesRead = 0;

					while (totalBytesToRead > 0)
					{
						int bytesRead = s.Read(bytes, totalBytesRead, totalBytesToRead);
						// If the stream ends early, the rest of the array stays zero and is still
						// passed to decryption.
						if (bytesRead == 0) //end of stream
							break;

						totalBytesRead += bytesRead;
						totalBytesToRead -= bytesRead;
					}//end while
				}

				//Decrypt the bytes
				decrypted = Crypto.DecryptAes(bytes, Pass, Salt);
			}
			catch (Exception ex)
			{
				//Catch any errors, and return null
			}

			return decrypted;
		}

		/// <summary>
		/// Delete an image
		/// </summary>
		/// <returns>The image.</returns>
		/// <param name="imagePath">Image path.</param>
		public async Task<bool> DeleteImage(string imagePath)
		{
			// Takes a full path like the one SaveImage or RenameImage returns; failures propagate,
			// so true is the only value returned.
			var file = await FileSystem.Current.GetFileFromPathAsync(imagePath);
			await file.DeleteAsync();
			return true;
		}

		public async Task<bool> SaveFile(string appName, string groupId, string key, string value)
		{
			try
			{
				// Encoding.Unicode is UTF-16 little-endian with two bytes per char: "abc" becomes
				// 6 bytes, which encryption pads to 16, and RetrieveFile must decode with the same
				// encoding.
				var bytes = Encoding.Unicode.GetBytes(value);

				var rootFolder = FileSystem.Current.LocalStorage;
				// Group files live in a folder named appName followed by groupId, for example
				// "App" and "42" give "App42", directly under local storage.
				var folderName = appName + groupId;
				await SaveBytes(appName, folderName, key, bytes, true);

				return true;
			}
			catch (Exception ex)
			{
				return false;
			}
		}

		public async Task<string> RetrieveFile(string appName, string groupId, string key)
		{
			try
			{
				string fileContents = null;

				var folderName = appName + groupId;
				// A null from LoadBytes, whether from a missing file or any other failure, passes
				// through as null.
				var bytes = await LoadBytes(appName, folderName, key);
				if (bytes != null)
				{
					fileContents = Encoding.Unicode.GetString(bytes, 0, bytes.Length);
				}

				return fileContents;
			}
			catch (Exception ex)
			{
				return null;
			}
		}

		public async Task<bool> DeleteFile(string appName, string groupId, string key)
		{
			try
			{
				var rootFolder = FileSystem.Current.LocalStorage;
				// Uses the same folder naming as SaveFile; a missing folder or file ends in the
				// catch and yields false.
				var folder = await rootFolder.GetFolderAsync(appName + groupId);
				var file = await folder.GetFileAsync(key);
				await file.DeleteAsync();
				return true;
			}
			catch (Exception ex)
			{
				return false;
			}
		}

		public async Task<bool> DeleteFolder(string appName, string groupId)
		{
			try
			{
				var rootFolder = FileSystem.Current.LocalStorage;
				var folderName = appName + groupId;
				// Deletes the whole group folder; any failure, a missing folder included, yields
				// false.
				var folder = await rootFolder.GetFolderAsync(folderName);
				await folder.DeleteAsync();
				return true;
			}
			catch (Exception ex)
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the image location.
		/// </summary>
		public async Task<string> GetImageLocation(string appName, string folderName)
		{
			var rootFolder = FileSystem.Current.LocalStorage;
			// Nothing is caught: the appName folder must exist even when folderName is given,
			// though the returned path is folderName directly under local storage.
			var folder = await rootFolder.GetFolderAsync(appName);
			if (!string.IsNullOrEmpty(folderName))
			{
				folder = await rootFolder.GetFolderAsync(folderName);
			}

			return folder.Path;
		}

		public async Task<bool> FileExists(string folderName, string fileName)
		{
			try
			{
				var rootFolder = FileSystem.Current.LocalStorage;

				// A missing folder, or a file occupying that name, returns false before the folder
				// is opened.
				var exists = await rootFolder.CheckExistsAsync(folderName);
				if (exists != ExistenceCheckResult.FolderExists)
				{
					return false;
				}

				var folder = await rootFolder.GetFolderAsync(folderName);
				exists = await folder.CheckExistsAsync(fileName);

				return (exists == ExistenceCheckResult.FileExists);
			}
			catch (Exception ex)
			{
				throw new ApplicationException("Failed to determine if file exists : Folder '" + folderName + "', File name '" + fileName + "'", ex);
			}
		}

		public async Task<bool> WriteBytesToFile(string folderName, string fileName, byte[] fileContent)
		{
			if (string.IsNullOrWhiteSpace(folderName))
			{
				throw new ArgumentNullException(nameof(folderName));
			}
			if (string.IsNullOrWhiteSpace(fileName))
			{
				throw new ArgumentNullException(nameof(fileName));
			}
			// An empty array is rejected before anything is encrypted.
			if (fileContent?.Length < 1)
			{
				throw new ArgumentNullException(nameof(fileContent));
			}

			try
			{
				//Encrypt the bytes
				var encrypted = Crypto.EncryptAes(fileContent, Pass, Salt);

				//Get the local folder
				var rootFolder = FileSystem.Current.LocalStorage;
				// No appName folder is involved here: the file sits in folderName directly under
				// local storage.
				var folder = await rootFolder.CreateFolderAsync(folderName, CreationCollisionOption.OpenIfExists);

				//Create a local file
				var localFile = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);

				//Write bytes to local file
				using (var s = await localFile.OpenAsync(FileAccess.ReadAndWrite))
				{
					s.Write(encrypted, 0, encrypted.Length);
				}
				return true;
			}
			catch (Exception ex)
			{
				// The argument checks above throw outside the try and reach the caller unwrapped;
				// every other failure arrives wrapped in ApplicationException.
				throw new ApplicationException("WriteBytesToFile failed", ex);
			}
		}

		public async Task<bool> WriteToFile(string folderName, string fileName, string fileContent)
		{
			// Empty or whitespace-only text is refused here, so a string of spaces cannot be
			// written even though its bytes would be non-empty.
			if (string.IsNullOrWhiteSpace(fileContent))
			{
				throw new ArgumentNullException(nameof(fileContent));
			}

			var fileContentAsBytes = Encoding.Unicode.GetBytes(fileContent);
			return await WriteBytesToFile(folderName, fileName, fileContentAsBytes);
		}

		public async Task<string> ReadFromFile(string folderName, string fileName)
		{
			var fileContentAsBytes = await ReadBytesFromFile(folderName, fileName);
			// Decodes with the UTF-16 encoding WriteToFile uses; read failures arrive as
			// ApplicationException from ReadBytesFromFile.
			return Encoding.Unicode.GetString(fileContentAsBytes, 0, fileContentAsBytes.Length);
		}

		public async Task<bool> DeleteFile(string folderName, string fileName)
		{
			var rootFolder = FileSystem.Current.LocalStorage;
			// This overload catches nothing, unlike the appName/groupId overload, which returns
			// false.
			var folder = await rootFolder.GetFolderAsync(folderName);
			var file = await folder.GetFileAsync(fileName);
			await file.DeleteAsync();

			return true;
		}

		public async Task<byte[]> ReadBytesFromFile(string folderName, string fileName)
		{
			if (string.IsNullOrWhiteSpace(folderName))
			{
				throw new ArgumentNullException(nameof(folderName));
			}
			if (string.IsNullOrWhiteSpace(fileName))
			{
				throw new ArgumentNullException(nameof(fileName));
			}

			try
			{
				byte[] fileContent = null;

				var rootFolder = FileSystem.Current.LocalStorage;
				// Reads from folderName directly under local storage, as WriteBytesToFile writes.
				// The read loop and decryption match LoadBytes, but failures throw instead of
				// returning null.
				var folder = await rootFolder.GetFolderAsync(folderName);
				var file = await folder.GetFileAsync(fileName);
				using (var s = await file.OpenAsync(FileAccess.Read))
				{
					fileContent = new byte[s.Length];
					int totalBytesToRead = (int)s.Length;
					int totalBytesRead = 0;

					while (totalBytesToRead > 0)
					{
						int bytesRead = s.Read(fileContent, totalBytesRead, totalBytesToRead);
						if (bytesRead == 0) //end of stream
							break;

						totalBytesRead += bytesRead;
						totalBytesToRead -= bytesRead;
					}//end while
				}

				//Decrypt the bytes
				return Crypto.DecryptAes(fileContent, Pass, Salt);
			}
			catch (Exception ex)
			{
				throw new ApplicationException("ReadBytesFromFile failed", ex);
			}
		}
	}
}
