using System;
using System.IO;
using Xunit;

namespace BraviNor.Tests.Part016
{
    /// <summary>
    /// Points the app data folder (BRAVINOR_DATA: local storage and the key store) at a fresh temporary
    /// folder for each test. Classes deriving from this carry [Collection("Local storage")] so that
    /// none of them run at the same time.
    /// </summary>
    public abstract class LocalStorageTest : IDisposable
    {
        private readonly string _previous = Environment.GetEnvironmentVariable("BRAVINOR_DATA");

        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "local-storage-" + Guid.NewGuid().ToString("N"));

        protected LocalStorageTest()
        {
            Environment.SetEnvironmentVariable("BRAVINOR_DATA", DataFolder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("BRAVINOR_DATA", _previous);
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
        }
    }

    /// <summary>
    /// The tests that switch the app data folder (and the Graph tenant folder, 015/018) run one at a
    /// time, after the tests run in parallel, since both are settings of the whole process.
    /// </summary>
    [CollectionDefinition("Local storage", DisableParallelization = true)]
    public class LocalStorageCollection
    {
    }
}
