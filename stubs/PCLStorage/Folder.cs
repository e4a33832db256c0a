// Stands in for PCLStorage's IFolder: a folder of the device file system, here a System.IO directory.
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
	/// <summary>A folder in local storage.</summary>
	public interface IFolder
	{
		/// <summary>The folder's full path.</summary>
		string Path { get; }
		/// <summary>Creates a subfolder, or opens or replaces an existing one.</summary>
		Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option);
		/// <summary>An existing subfolder; DirectoryNotFoundException when there is none.</summary>
		Task<IFolder> GetFolderAsync(string name);
		/// <summary>Creates a file, or opens or empties an existing one.</summary>
		Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
		/// <summary>An existing file; FileNotFoundException when there is none.</summary>
		Task<IFile> GetFileAsync(string name);
		/// <summary>Whether the name is a file, a folder or nothing in this folder.</summary>
		Task<ExistenceCheckResult> CheckExistsAsync(string name);
		/// <summary>Deletes this folder with everything in it.</summary>
		Task DeleteAsync();
	}

	internal class FileSystemFolder : IFolder
	{
		public FileSystemFolder(string path)
		{
			Path = path;
		}

		public string Path { get; }

		public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option)
		{
			var path = Combine(desiredName);
			if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(path))
			{
				Directory.Delete(path, true);
			}
			Directory.CreateDirectory(path);
			return Task.FromResult<IFolder>(new FileSystemFolder(path));
		}

		public Task<IFolder> GetFolderAsync(string name)
		{
			var path = Combine(name);
			if (!Directory.Exists(path))
			{
				throw new DirectoryNotFoundException("Folder not found: " + path);
			}
			return Task.FromResult<IFolder>(new FileSystemFolder(path));
		}

		public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
		{
			var path = Combine(desiredName);
			using (new FileStream(path, option == CreationCollisionOption.ReplaceExisting ? FileMode.Create : FileMode.OpenOrCreate))
			{
			}
			return Task.FromResult<IFile>(new FileSystemFile(path));
		}

		public Task<IFile> GetFileAsync(string name)
		{
			var path = Combine(name);
			if (!File.Exists(path))
			{
				throw new FileNotFoundException("File not found: " + path, path);
			}
			return Task.FromResult<IFile>(new FileSystemFile(path));
		}

		public Task<ExistenceCheckResult> CheckExistsAsync(string name)
		{
			var path = Combine(name);
			return Task.FromResult(File.Exists(path) ? ExistenceCheckResult.FileExists
				: Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound);
		}

		public Task DeleteAsync()
		{
			Directory.Delete(Path, true);
			return Task.CompletedTask;
		}

		private string Combine(string name)
		{
			return System.IO.Path.Combine(Path, name);
		}
	}
}
