// Stands in for PCLStorage's IFile: a file of the device file system, here a System.IO file.
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
	/// <summary>A file in local storage.</summary>
	public interface IFile
	{
		/// <summary>Opens the file for reading, or for reading and writing.</summary>
		Task<Stream> OpenAsync(FileAccess fileAccess);
		/// <summary>Renames the file within its folder.</summary>
		Task RenameAsync(string newName, NameCollisionOption collisionOption);
		/// <summary>Deletes the file; FileNotFoundException when it is gone.</summary>
		Task DeleteAsync();
	}

	internal class FileSystemFile : IFile
	{
		private string _path;

		public FileSystemFile(string path)
		{
			_path = path;
		}

		public Task<Stream> OpenAsync(FileAccess fileAccess)
		{
			Stream stream = fileAccess == FileAccess.Read
				? new FileStream(_path, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read)
				: new FileStream(_path, FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, FileShare.None);
			return Task.FromResult(stream);
		}

		public Task RenameAsync(string newName, NameCollisionOption collisionOption)
		{
			var newPath = Path.Combine(Path.GetDirectoryName(_path), newName);
			File.Move(_path, newPath, collisionOption == NameCollisionOption.ReplaceExisting);
			_path = newPath;
			return Task.CompletedTask;
		}

		public Task DeleteAsync()
		{
			if (!File.Exists(_path))
			{
				throw new FileNotFoundException("File not found: " + _path, _path);
			}
			File.Delete(_path);
			return Task.CompletedTask;
		}
	}
}
