// Stands in for the Android platform of Xamarin.Forms (Forms.Init): the platform services behind Device, the
// system resources and the store of Application.Properties (kept in a file under the app data folder).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AppHost
{
    /// <summary>
    /// Sets the Forms platform stand-ins, as Forms.Init does on the device.
    /// </summary>
    public static class FormsPlatform
    {
        public static PlainPlatformServices Services { get; } = new PlainPlatformServices();

        public static void Init()
        {
            Device.PlatformServices = Services;
            DependencyService.Register<ISystemResourcesProvider, PlainSystemResources>();
            DependencyService.Register<IDeserializer, FileDeserializer>();
        }
    }

    /// <summary>
    /// Device's platform services: the caller's thread is the main thread, timers run on the thread pool and
    /// opened URIs are kept for the screen to show.
    /// </summary>
    public class PlainPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;
        public void BeginInvokeOnMainThread(Action action) => action();
        public Ticker CreateTicker() => new PlainTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(input)));
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size switch { NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Large => 22, NamedSize.Title => 24, NamedSize.Header => 20, _ => 16 };
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(File.OpenRead(uri.LocalPath));
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        /// <summary>The URIs opened (in the browser or the settings app), not yet shown.</summary>
        public ConcurrentQueue<Uri> Opened { get; } = new ConcurrentQueue<Uri>();
        public void OpenUriAction(Uri uri) => Opened.Enqueue(uri);
        public void StartTimer(TimeSpan interval, Func<bool> callback) =>
            new Timer(state => { if (!callback()) ((Timer)state).Dispose(); }).Change(interval, interval);
        public void QuitApplication() { }
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        private class PlainTicker : Ticker
        {
            private Timer _timer;
            protected override void EnableTimer() => _timer = new Timer(_ => SendSignals(), null, 16, 16);
            protected override void DisableTimer() => _timer?.Dispose();
        }
    }

    /// <summary>
    /// The platform's system resources: none.
    /// </summary>
    public class PlainSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Application.Properties, kept as JSON in properties.json under the folder named by BRAVINOR_DATA (in memory
    /// when it is unset).
    /// </summary>
    public class FileDeserializer : IDeserializer
    {
        private static IDictionary<string, object> _saved = new Dictionary<string, object>();

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            var path = FilePath();
            var properties = path == null ? new Dictionary<string, object>(_saved)
                : File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path))
                : new Dictionary<string, object>();
            return Task.FromResult<IDictionary<string, object>>(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            var path = FilePath();
            if (path == null)
                _saved = new Dictionary<string, object>(properties);
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonConvert.SerializeObject(properties, Formatting.Indented));
            }
            return Task.CompletedTask;
        }

        private static string FilePath()
        {
            var folder = Environment.GetEnvironmentVariable("BRAVINOR_DATA");
            return string.IsNullOrWhiteSpace(folder) ? null : Path.Combine(folder, "properties.json");
        }
    }
}
