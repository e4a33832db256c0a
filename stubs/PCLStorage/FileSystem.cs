// Stands in for PCLStorage's FileSystem and its enums: the device file system, here System.IO under the app data folder
// named by the setting BRAVINOR_DATA (default: a folder under the user's local application data).
using System;
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
	/// <summary>How CreateFolderAsync/CreateFileAsync treat an item that already exists.</summary>
	public enum CreationCollisionOption { OpenIfExists, ReplaceExisting }

	/// <summary>How RenameAsync treats an item that already has the new name.</summary>
	public enum NameCollisionOption { ReplaceExisting }

	/// <summary>What CheckExistsAsync found under a name.</summary>
	public enum ExistenceCheckResult { NotFound, FileExists, FolderExists }

	/// <summary>How OpenAsync opens a file.</summary>
	public enum FileAccess { Read, ReadAndWrite }

	/// <summary>The device file system.</summary>
	public class FileSystem
	{
		/// <summary>The file system of this device.</summary>
		public static FileSystem Current { get; } = new FileSystem();

		/// <summary>The app's local storage folder, created on first use; read from the setting at each call.</summary>
		public IFolder LocalStorage
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("BRAVINOR_DATA");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "receipt-capture");
				}
				return new FileSystemFolder(Directory.CreateDirectory(Path.GetFullPath(path)).FullName);
			}
		}

		/// <summary>The file at a full path, or null when there is none.</summary>
		public Task<IFile> GetFileFromPathAsync(string path)
		{
			return Task.FromResult<IFile>(File.Exists(path) ? new FileSystemFile(Path.GetFullPath(path)) : null);
		}
	}
}
