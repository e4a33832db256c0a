/*
 * Keeps small secret values, including a passcode attempt counter, in the storage handler's secure
 * store, addressing each one under the application name with the key's string form. Each value
 * method forwards to the handler and rewraps failures as ApplicationException with a fixed
 * message, but RetrieveSalt passes through without wrapping. The attempt counter is stored as
 * invariant-culture text and parsed back to an int.
 */
using BraviNor.DataAccess.Interfaces;
using System;
using System.Globalization;

namespace BraviNor.DataAccess
{
    public class SecureDataRepository : RepositoryBase, ISecureDataRepository
    {
        /// <summary>
        /// Builds its own StorageHandler when none is supplied.
        /// </summary>
        public SecureDataRepository()
            : this(new StorageHandler()) { }

        public SecureDataRepository(IStorageHandler storageHandler)
           : base(storageHandler)
        {
        }
        
        public string RetrieveValue(SecureDataKey key)
        {
            try
            {
                // key.ToString() is the stored name, so a lookup depends on that string staying
                // the same as when the value was saved.
                return _storageHandler.RetrieveSecureValue(GlobalConstants.APP_NAME, key.ToString());
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Failed to retrieve value", ex);
            }
        }

        public byte[] RetrieveSalt()
        {
            return _storageHandler.RetrieveSalt();
        }
        
        public void DeleteAllValues()
        {
            PerformStorageOperationAndRethrowException(() =>
            {
                _storageHandler.DeleteAllSecureValues(GlobalConstants.APP_NAME);
            },
            "Failed to delete all secure values");
        }
        
        public void DeleteValue(SecureDataKey key)
        {
            PerformStorageOperationAndRethrowException(() =>
            {
                _storageHandler.DeleteSecureValue(GlobalConstants.APP_NAME, key.ToString());
            },
            "Failed to delete value");
        }

        public void UpsertValue(SecureDataKey key, string value)
        {
            PerformStorageOperationAndRethrowException(() =>
            {
                _storageHandler.SaveSecureValue(GlobalConstants.APP_NAME, key.ToString(), value);
            },
            "Failed to upsert value");
        }

        /// <summary>
        /// Kept as text under <see cref="SecureDataKey.passcode_attempts"/>; nothing stored counts
        /// as no attempts.
        /// </summary>
        public int RetrievePasscodeAttemptCount()
        {
            // Text that does not parse as an integer also reads as 0, so "3" gives 3 but "abc"
            // gives 0. A failed retrieval still throws ApplicationException from RetrieveValue.
            return int.TryParse(RetrieveValue(SecureDataKey.passcode_attempts), NumberStyles.Integer, CultureInfo.InvariantCulture, out var count) ? count : 0;
        }

        public void SetPasscodeAttemptCount(int count)
        {
            UpsertValue(SecureDataKey.passcode_attempts, count.ToString(CultureInfo.InvariantCulture));
        }

        private void PerformStorageOperationAndRethrowException(Action performStorageOperation, string exceptionMessage)
        {
            // A blank message is rejected before the operation runs, so nothing is stored or
            // deleted in that case.
            if (string.IsNullOrWhiteSpace(exceptionMessage))
            {
                throw new ArgumentNullException(nameof(exceptionMessage));
            }
            try
            {
                performStorageOperation();
            }
            catch (Exception ex)
            {
                throw new ApplicationException(exceptionMessage, ex);
            }
        }
    }

    public class GlobalConstants
    {
        /// <summary>
        /// Every secure value is read, written and deleted under this name, so changing it leaves
        /// values saved under the old name out of reach.
        /// </summary>
        public const string APP_NAME = "BraviNor";
    }
}
