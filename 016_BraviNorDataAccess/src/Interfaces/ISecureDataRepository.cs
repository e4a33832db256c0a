/*
 * Declares secure storage for strings indexed by SecureDataKey, the encryption salt, and a
 * passcode attempt counter.
 */
namespace BraviNor.DataAccess.Interfaces
{
	public interface ISecureDataRepository
	{
		void DeleteAllValues();
		void DeleteValue(SecureDataKey key);
		string RetrieveValue(SecureDataKey key);
		void UpsertValue(SecureDataKey key, string value);
		byte[] RetrieveSalt();
		int RetrievePasscodeAttemptCount();
		void SetPasscodeAttemptCount(int count);
	}
}
