/*
 * Holds the storage handler shared by the repositories and serializes access to data files with
 * one single-slot semaphore per DataRepository.FileName member. Subclasses wrap their storage
 * calls in PerformFileBasedOperation, and FolderName builds the shared and per-company folder
 * names.
 */
using BraviNor.DataAccess.Interfaces;
using BraviNor.Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BraviNor.DataAccess
{
    public class RepositoryBase
    {
        protected IStorageHandler _storageHandler;
        /// <summary>
        /// This field is static and built once, so each lock is shared by every repository instance
        /// and every company folder. Writing "customer" for one company therefore waits on a
        /// "customer" operation for another company.
        /// </summary>
        private static Lazy<Dictionary<DataRepository.FileName, SemaphoreSlim>> _fileSemaphores = new Lazy<Dictionary<DataRepository.FileName, SemaphoreSlim>>(() =>
        {
            var dict = new Dictionary<DataRepository.FileName, SemaphoreSlim>();
            const int maxCount = 1;
            foreach (DataRepository.FileName fileName in Enum.GetValues(typeof(DataRepository.FileName)))
            {
                dict.Add(fileName, new SemaphoreSlim(maxCount, maxCount));
            }
            return dict;
        });

        /// <summary>
        /// Every enum member gets a semaphore, so this throws only for values cast from numbers
        /// outside the enum.
        /// </summary>
        private static SemaphoreSlim GetSemaphore(DataRepository.FileName fileName)
        {
            if (_fileSemaphores.Value.ContainsKey(fileName))
            {
                return _fileSemaphores.Value[fileName];
            }
            throw new ApplicationException($"No semaphore instance for file : {fileName}");
        }

        public RepositoryBase(IStorageHandler storageHandler)
        {
            _storageHandler = storageHandler ?? throw new ArgumentNullException(nameof(storageHandler));
        }

        protected async Task PerformFileBasedOperation(DataRepository.FileName fileName, Func<Task> fileOperation)
        {
            var semaphore = GetSemaphore(fileName);
            // Release happens in finally, so a failing operation cannot leave the file locked. The
            // wait has no timeout or cancellation.
            await semaphore.WaitAsync();
            try
            {
                await fileOperation();
            }
            finally
            {
                semaphore.Release();
            }
        }
        
        public static class FolderName
        {
            public const string CaptureData = @"CaptureData";
            public const string CaptureImages = @"CaptureImages";
            public static string GetCompanyFolderName(Company company)
            {
                if (company == null)
                {
                    throw new ArgumentNullException(nameof(company));
                }
                return GetCompanyFolderName(company.Group);
            }
            public static string GetCompanyFolderName(Company.MicrosoftGroupIdentifier group)
            {
                if (group == null)
                {
                    throw new ArgumentNullException(nameof(group));
                }
                // For example, a group whose Id is 42 maps to the folder CaptureData_42.
                return $"{CaptureData}_{group.Id}";
            }
        }
    }
}
