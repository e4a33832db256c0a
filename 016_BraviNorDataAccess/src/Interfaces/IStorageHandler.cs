/*
 * Declares four groups of storage operations: secure string values by app name and key, images in
 * named folders handed back as paths, text files grouped by appName and groupId, and byte or text
 * files by folder and file name. Image and file operations are async, while secure values and the
 * salt are synchronous.
 */
using System.Threading.Tasks;

namespace BraviNor.DataAccess.Interfaces
{
	public interface IStorageHandler
	{
		void SaveSecureValue(string appName, string key, string value);
		string RetrieveSecureValue(string appName, string key);
		void DeleteSecureValue(string appName, string key);
		void DeleteAllSecureValues(string appName);
		byte[] RetrieveSalt();

		Task<string> SaveImage(string appName, string folderName, string fileName, byte[] imageBytes, bool replace = true);
		Task<byte[]> LoadImage(string appName, string folderName, string fileName);
		Task<string> RenameImage(string appName, string folderName, string originalFileName, string fileName);
		Task<bool> DeleteImage(string imagePath);
		Task<string> GetImageLocation(string appName, string folderName);

		/// <summary>
		/// The two DeleteFile overloads differ only in parameter count: three strings address a
		/// grouped file, two a folder-and-name file.
		/// </summary>
		Task<bool> SaveFile(string appName, string groupId, string key, string value);
		Task<string> RetrieveFile(string appName, string groupId, string key);
		Task<bool> DeleteFile(string appName, string groupId, string key);
		Task<bool> DeleteFolder(string appName, string groupId);

		Task<bool> WriteBytesToFile(string folderName, string fileName, byte[] fileContent);
		Task<bool> WriteToFile(string folderName, string fileName, string fileContent);
		Task<byte[]> ReadBytesFromFile(string folderName, string fileName);
		Task<string> ReadFromFile(string folderName, string fileName);
		Task<bool> FileExists(string folderName, string fileName);
		Task<bool> DeleteFile(string folderName, string fileName);
	}
}
