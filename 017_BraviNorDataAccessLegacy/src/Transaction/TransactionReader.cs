using BraviNor.DataAccess.Interfaces;
using BraviNor.DataAccess.Legacy.Interfaces;
using BraviNor.DataAccess.Legacy.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static BraviNor.DataAccess.Legacy.Constants.LegacyStorageMetadata;

namespace BraviNor.DataAccess.Legacy.Transaction
{
    /// <summary>
    /// Reads the previous version's activity file, kept encrypted as UTF-16 text in local storage
    /// at <see cref="TransactionFile"/>.
    /// </summary>
    public class TransactionReader : ITransactionReader
    {
        private readonly IStorageHandler _storageHandler;

        public TransactionReader(IStorageHandler storageHandler)
        {
            _storageHandler = storageHandler ?? throw new ArgumentNullException(nameof(storageHandler));
        }

        /// <summary>
        /// Empty when there is no legacy file; otherwise the one set the file holds.
        /// </summary>
        public async Task<IEnumerable<TransactionSet>> ReadTransactionsAsync()
        {
            if (!await TransactionFileExistsAsync())
            {
                return Enumerable.Empty<TransactionSet>();
            }

            var json = await _storageHandler.ReadFromFile(TransactionFile.FolderName, TransactionFile.FileName);
            return new List<TransactionSet>() { new TransactionSet(json) };
        }

        /// <summary>
        /// A missing file or a failed delete is left as it is.
        /// </summary>
        public async Task AttemptToDeleteTransactionFileAsync()
        {
            try
            {
                if (await TransactionFileExistsAsync())
                {
                    await _storageHandler.DeleteFile(TransactionFile.FolderName, TransactionFile.FileName);
                }
            }
            catch (Exception)
            {
            }
        }

        public async Task<bool> TransactionFileExistsAsync()
        {
            return await _storageHandler.FileExists(TransactionFile.FolderName, TransactionFile.FileName);
        }
    }
}
