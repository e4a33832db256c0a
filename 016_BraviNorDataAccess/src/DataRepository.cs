/*
 * Persists the company list, application state, per-company resource lists, metadata, transaction
 * schema and transaction records as JSON text files through the injected storage handler, and
 * deletes stored capture images. Each save or select method picks a folder, either the shared
 * CaptureData folder or a per-company folder from FolderName, plus a FileName member whose name
 * becomes the file name, then calls WriteObjectToFile or one of the read helpers. Those helpers
 * run only the storage call itself inside the base class's per-file-name lock. Read and write
 * failures reach callers as ApplicationException wrapping the cause.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BraviNor.DataAccess.Interfaces;
using BraviNor.Model;
using BraviNor.Model.Resource;
using Company = BraviNor.Model.Company;
using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.State;
using BraviNor.Model.Transaction;

namespace BraviNor.DataAccess
{
    public class DataRepository : RepositoryBase, IDataRepository
    {
        #region Primitive File Operations 
        /// <summary>
        /// Each member's ToString() is both the file name on disk and the key for the base class's
        /// lock, so renaming a member points reads and writes at a different file.
        /// </summary>
        public enum FileName : int
        {
            companies = 1,
            // built in types
            bank,
            customer,
            supplier,
            account,
            division,
            project,
            cost,
            tax,

            // data types
            metadata,
            applicationState,
            transactionSchema,
            captureTransaction
        }

        public static class FileNameHelper
        {
            /// <summary>
            /// Built once on first use, this maps the eight resource types that each have their own
            /// file inside a company folder.
            /// </summary>
            private static readonly Lazy<Dictionary<Type, FileName>> _FileNameMap = new Lazy<Dictionary<Type, FileName>>(() =>
            {
                return new Dictionary<Type, FileName>
                {
                    { typeof(BankAccount), FileName.bank },
                    { typeof(Customer), FileName.customer },
                    { typeof(Supplier), FileName.supplier },
                    { typeof(Account), FileName.account },
                    { typeof(Division), FileName.division },
                    { typeof(Project), FileName.project },
                    { typeof(CostCategory), FileName.cost },
                    { typeof(TaxCode), FileName.tax }
                };
            });

            public static FileName GetResourceFileName<TResource>() where TResource : ResourceBase, new()
            {
                // An unlisted type fails here while the caller's arguments are being built,
                // outside the helpers' try blocks, so the ArgumentException reaches the caller
                // unwrapped.
                if (_FileNameMap.Value.ContainsKey(typeof(TResource)))
                {
                    return _FileNameMap.Value[typeof(TResource)];
                }
                throw new ArgumentException($"Type '{typeof(TResource).Name}' not supported", nameof(TResource));
            }
        }
        #endregion

        #region Constructors & Public API - IMAGE STORAGE Methods

        /// <summary>
        /// Returns false without calling delete when the image is absent from CaptureImages, and
        /// otherwise returns the handler's delete result. No lock is taken, because image names are
        /// not FileName members. A blank name throws before the try and is not wrapped.
        /// </summary>
        public async Task<bool> DeleteFileAsync(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }
            try
            {
                return await _storageHandler.FileExists(@"CaptureImages", fileName)
                    && await _storageHandler.DeleteFile(@"CaptureImages", fileName);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Failed to delete file", ex);
            }
        }
        #endregion
        #region Constructors

        public DataRepository(IStorageHandler storageHandler)
            : base(storageHandler) { }
        #endregion
        public async Task<bool> SaveTransactionSchemaAsync(Company company, TransactionSchemaMetadata transactionSchema)
        {
            return await WriteObjectToFile(transactionSchema, FolderName.GetCompanyFolderName(company), FileName.transactionSchema);
        }

        /// <summary>
        /// No existence check is made here, so a missing schema file is not turned into null; any
        /// exception from the read arrives wrapped in ApplicationException.
        /// </summary>
        public async Task<TransactionSchemaMetadata> SelectTransactionSchemaAsync(Company company)
        {
            return await ReadObjectFromFile<TransactionSchemaMetadata>(FolderName.GetCompanyFolderName(company), FileName.transactionSchema);
        }

        #region Public API - Transaction Methods

        public async Task<bool> SaveCompanyTransactionsAsync(Company company, IEnumerable<TransactionBase> transactions)
        {
            if (company == null)
            {
                throw new ArgumentNullException(nameof(company));
            }
            return await SaveCompanyTransactionsAsync(company.Group, transactions);
        }

        /// <summary>
        /// Transactions go through the type-annotated serializer so that concrete subclasses of
        /// TransactionBase can be rebuilt on read.
        /// </summary>
        public async Task<bool> SaveCompanyTransactionsAsync(Company.MicrosoftGroupIdentifier company, IEnumerable<TransactionBase> transactions)
        {
            return await WriteObjectToFile(transactions, FolderName.GetCompanyFolderName(company), FileName.captureTransaction,
                performCustomSerialization: txns => SerializeTransactions(txns));
        }

        public async Task<IEnumerable<TransactionBase>> SelectCompanyTransactionsAsync(Company company)
        {
            if (company == null)
            {
                throw new ArgumentNullException(nameof(company));
            }
            return await SelectCompanyTransactionsAsync(company.Group);
        }

        /// <summary>
        /// Returns null rather than an empty sequence when the group has no transaction file yet.
        /// </summary>
        public async Task<IEnumerable<TransactionBase>> SelectCompanyTransactionsAsync(Company.MicrosoftGroupIdentifier company)
        {
            return await ReadObjectFromFileOrDefaultWhereNotExists<IEnumerable<TransactionBase>>(FolderName.GetCompanyFolderName(company), FileName.captureTransaction,
                defaultValue: null,
                performCustomDeserialization: fileContent => DeserializeTransactions(fileContent));
        }
        #endregion

        #region Public API - Application State Methods

        public async Task<bool> SaveApplicationStateAsync(ApplicationState applicationState)
        {
            // Application state is global, so it goes in the shared CaptureData folder rather than
            // a company folder.
            return await WriteObjectToFile(applicationState, @"CaptureData", FileName.applicationState);
        }

        public async Task<ApplicationState> SelectApplicationStateAsync()
        {
            return await ReadObjectFromFileOrDefaultWhereNotExists<ApplicationState>(@"CaptureData", FileName.applicationState, null);
        }
        #endregion

        #region Public API - Resource API

        public async Task<bool> SaveResourceMetadataAsync(Company company, IEnumerable<ResourceMetadata> metadata)
        {
            return await WriteObjectToFile(metadata, FolderName.GetCompanyFolderName(company), FileName.metadata);
        }

        public async Task<IEnumerable<ResourceMetadata>> SelectResourceMetadataAsync(Company company)
        {
            return await ReadObjectFromFileOrDefaultWhereNotExists<IEnumerable<ResourceMetadata>>(FolderName.GetCompanyFolderName(company), FileName.metadata, null);
        }
        
        public async Task<IEnumerable<Company>> SelectCompaniesAsync()
        {
            return await ReadObjectFromFileOrDefaultWhereNotExists<IEnumerable<Company>>(@"CaptureData", FileName.companies, null);
        }

        public async Task<bool> SaveCompaniesAsync(IEnumerable<Company> companies)
        {
            return await WriteObjectToFile(companies, @"CaptureData", FileName.companies);
        }

        /// <summary>
        /// Unlike the metadata and transaction selects, a missing file here does not yield null.
        /// For example, Customer reads the file "customer" in that company's folder.
        /// </summary>
        public async Task<IEnumerable<TResource>> SelectCompanyResourcesAsync<TResource>(Company company) where TResource : ResourceBase, new()
        {
            return await ReadObjectFromFile<IEnumerable<TResource>>(FolderName.GetCompanyFolderName(company), FileNameHelper.GetResourceFileName<TResource>());
        }

        public async Task<bool> SaveCompanyResourcesAsync<TResource>(Company company, IEnumerable<TResource> resources) where TResource : ResourceBase, new()
        {
            return await WriteObjectToFile(resources, FolderName.GetCompanyFolderName(company), FileNameHelper.GetResourceFileName<TResource>());
        }
        #endregion
        #region Private File Operation Helper Methods
        /// <summary>
        /// Every caller in this class passes null as the default. The existence check runs outside
        /// the per-file lock; only the read itself is locked.
        /// </summary>
        private async Task<T> ReadObjectFromFileOrDefaultWhereNotExists<T>(string folderName, FileName fileName, T defaultValue, Func<string, T> performCustomDeserialization = null)
            where T : class
        {
            if (await _storageHandler.FileExists(folderName, fileName.ToString()))
            {
                return await ReadObjectFromFile<T>(folderName, fileName, performCustomDeserialization);
            }
            return defaultValue;
        }

        private async Task<T> ReadObjectFromFile<T>(string folderName, FileName fileName, Func<string, T> performCustomDeserialization = null)
            where T : class
        {
            try
            {
                string content = null;
                // Only the storage read is held under the lock, and deserialization runs on the
                // captured text after release.
                await PerformFileBasedOperation(fileName, async () =>
                {
                    content = await _storageHandler.ReadFromFile(folderName, fileName.ToString());
                });
                var instance = (performCustomDeserialization == null) ? JsonConvert.DeserializeObject<T>(content) : performCustomDeserialization(content);
                if (instance != null)
                {
                    return instance;
                }
                // A null result, such as from the JSON text null, is made an error, so this method
                // never returns null; the catch wraps it.
                throw new NullReferenceException("instance was null");
            }
            catch (Exception ex)
            {
                throw new ApplicationException($"ReadObjectFromFile failed : {typeof(T).ToString()}", ex);
            }
        }

        /// <summary>
        /// Returns true once the write call completes, and every failure, serializer errors
        /// included, throws ApplicationException instead, so callers never see false. A null
        /// instance throws ArgumentNullException unwrapped, because the check sits before the try.
        /// </summary>
        private async Task<bool> WriteObjectToFile<T>(T instance, string folderName, FileName fileName, Func<T, string> performCustomSerialization = null)
            where T : class
        {
            if (instance == null)
            {
                throw new ArgumentNullException(nameof(instance));
            }

            try
            {
                var content = (performCustomSerialization == null) ? JsonConvert.SerializeObject(instance) : performCustomSerialization(instance);
                await PerformFileBasedOperation(fileName, async () =>
                {
                    await _storageHandler.WriteToFile(folderName, fileName.ToString(), content);
                });
                return true;
            }
            catch (Exception ex)
            {
                throw new ApplicationException($"WriteObjectToFile failed : {typeof(T).ToString()}", ex);
            }
        }
        private string SerializeTransactions(IEnumerable<TransactionBase> transactions)
        {
            // TypeNameHandling.Objects writes a $type property on each object, and
            // DeserializeTransactions uses the same setting so that entries map back to their
            // concrete types.
            return JsonConvert.SerializeObject(transactions,
                Formatting.None,
                new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects });
        }

        private IEnumerable<TransactionBase> DeserializeTransactions(string fileContent)
        {
            return JsonConvert.DeserializeObject<IEnumerable<TransactionBase>>(fileContent,
                new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects });
        }
        #endregion
    }
}
