// Stands in for Android starting the app (the launcher and 019's MainActivity.OnCreate): points the settings at this
// machine, starts the schema store, sets the Xamarin.Forms platform stand-ins, loads the app and runs the touch screen.
using System;
using System.IO;
using Stubs;

namespace AppHost
{
    public static partial class Program
    {
        public static int Main(string[] args)
        {
            using (var store = Settings.Apply())
            {
                Console.Error.WriteLine($"tenant {Settings.Get("GRAPH_TENANT_DIR")}, data {Settings.Get("BRAVINOR_DATA")}, schemas {store.BaseUri}");
                FormsPlatform.Init();
                Screen screen = null;
                LoadApplication(ref screen);
                if (screen == null)
                {
                    Console.Error.WriteLine("There is no app to load.");
                    return 1;
                }
                using (screen)
                    screen.Run(Console.In, Console.Out, echo: Console.IsInputRedirected);
                Settings.RemoveTemporary();
                return 0;
            }
        }

        /// <summary>Registers the device handlers and loads the app on a screen (UICore/MainActivity.cs).</summary>
        static partial void LoadApplication(ref Screen screen);
    }

    /// <summary>
    /// The settings (environment variables) that point the app at this machine, each given its default when unset.
    /// </summary>
    public static class Settings
    {
        /// <summary>The sample tenant, schemas and images (stubs/tenant, copied beside the program).</summary>
        public static string Sample => Path.Combine(AppContext.BaseDirectory, "tenant");

        public static string Get(string name) => Environment.GetEnvironmentVariable(name);

        /// <summary>
        /// GRAPH_TENANT_DIR: a fresh copy of the sample tenant in a temporary folder (a named folder that does not
        /// exist yet is made a copy); BRAVINOR_DATA: a fresh temporary folder; SIGNIN_USER: user@example.com;
        /// SCHEMA_DIR: the tenant's schemas folder, served by the returned, started schema store on 127.0.0.1;
        /// BASE_SCHEMA_URI and CONNECTIVITY_PROBE_URL: that store; CAMERA_IMAGE and LIBRARY_IMAGE: the sample receipt (LIBRARY_IMAGE only when absent: set but empty, every pick is cancelled).
        /// </summary>
        public static SchemaStore Apply()
        {
            var tenant = Default("GRAPH_TENANT_DIR", () => Temporary("tenant"));
            if (!Directory.Exists(tenant) || Directory.GetFileSystemEntries(tenant).Length == 0)
                Copy(Sample, tenant);
            Directory.CreateDirectory(Default("BRAVINOR_DATA", () => Temporary("data")));
            Default("SIGNIN_USER", () => "user@example.com");
            var store = new SchemaStore(Default("SCHEMA_DIR", () => Path.Combine(tenant, "schemas")));
            var baseUri = store.Start().ToString();
            Default("BASE_SCHEMA_URI", () => baseUri);
            Default("CONNECTIVITY_PROBE_URL", () => baseUri);
            Default("CAMERA_IMAGE", () => Path.Combine(Sample, "receipt.jpg"));
            if (Get("LIBRARY_IMAGE") == null) // set but empty is a cancelled pick
                Environment.SetEnvironmentVariable("LIBRARY_IMAGE", Path.Combine(Sample, "receipt.jpg"));
            return store;
        }

        private static string Default(string name, Func<string> value)
        {
            if (string.IsNullOrWhiteSpace(Get(name)))
                Environment.SetEnvironmentVariable(name, value());
            return Get(name);
        }

        private static readonly string _run = Path.Combine(Path.GetTempPath(), "apphost-" + Guid.NewGuid().ToString("N").Substring(0, 8));

        private static string Temporary(string what) => Path.Combine(_run, what);

        /// <summary>Removes the temporary folders made for unset settings.</summary>
        public static void RemoveTemporary()
        {
            if (Directory.Exists(_run))
                Directory.Delete(_run, true);
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            if (!Directory.Exists(from))
                return;
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }
    }
}
