// Stands in for the Android device handlers that 019's MainActivity registers (camera, image library, alert,
// cookies, app properties, style, analytics, security hashing) and for the platform parameters that Android's page
// renderer gives the sign-in pages.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.Resources.ResourceDictionaries;
using Prism.Navigation;
using ADALPlatformParameters = Microsoft.IdentityModel.Clients.ActiveDirectory.IPlatformParameters;

namespace AppHost
{
    /// <summary>
    /// The camera: a photo is the image file named by the setting CAMERA_IMAGE.
    /// </summary>
    public class CameraHandler : ICameraHandler
    {
        private bool _flash;
        private bool _front;

        public bool IsEnabled() => true;

        public bool ToggleCamera() => _front = !_front;

        public bool ToggleFlash() => _flash = !_flash;

        public bool FlashEnabled() => _flash;

        public Task<Stream> CapturePhoto()
        {
            var path = Environment.GetEnvironmentVariable("CAMERA_IMAGE");
            if (string.IsNullOrWhiteSpace(path))
                throw new InvalidOperationException("The camera has no image: the setting CAMERA_IMAGE is unset.");
            return Task.FromResult<Stream>(new MemoryStream(File.ReadAllBytes(path)));
        }
    }

    /// <summary>
    /// The image library: the picked image is the file named by the setting LIBRARY_IMAGE; none (unset) is a
    /// cancelled pick.
    /// </summary>
    public class ImageLibraryHandler : IImageLibraryHandler
    {
        public Task<Stream> SelectImageAsync()
        {
            var path = Environment.GetEnvironmentVariable("LIBRARY_IMAGE");
            return Task.FromResult<Stream>(string.IsNullOrWhiteSpace(path) ? null : new MemoryStream(File.ReadAllBytes(path)));
        }
    }

    /// <summary>
    /// A native alert, shown by the current page: true when its (first) option was chosen.
    /// </summary>
    public class Alert : IAlert
    {
        public async Task<bool> ShowAlert(string title, string message, string cancelText, string[] options = null)
        {
            var page = PageNavigationService.GetCurrentPage();
            if (options == null || options.Length == 0)
            {
                await page.DisplayAlert(title, message, cancelText);
                return false;
            }
            return await page.DisplayAlert(title, message, options[0], cancelText);
        }
    }

    /// <summary>
    /// The web view's cookie store: the sign-in here uses no web view, so there are no cookies.
    /// </summary>
    public class PlatformCookieStoreHandler : IPlatformCookieStore
    {
        public IEnumerable<Cookie> CurrentCookies => Enumerable.Empty<Cookie>();

        public void DumpAllCookiesToLog() { }

        public void DeleteAllCookiesForSite(string url) { }
    }

    /// <summary>
    /// Clears the web view's cookies: there are none.
    /// </summary>
    public class ClearCookies : IClearCookies
    {
        public void Clear() { }
    }

    /// <summary>
    /// The installed app's version (this program's).
    /// </summary>
    public class ApplicationPropertyHandler : IApplicationPropertyHandler
    {
        public string VersionNumber() => typeof(ApplicationPropertyHandler).Assembly.GetName().Version.ToString(3);
    }

    /// <summary>
    /// The app's style: its one resource dictionary.
    /// </summary>
    public class ApplicationStyleHandler : IApplicationStyleHandler
    {
        public Type CurrentStyle => typeof(Global);

        public Type GetStyle() => CurrentStyle;
    }

    /// <summary>
    /// Usage analytics: the events are kept in memory, in the order logged.
    /// </summary>
    public class AnalyticsHandler : IAnalyticsHandler
    {
        public static ConcurrentQueue<string> Events { get; } = new ConcurrentQueue<string>();

        public void LogEvent(string eventName) => Events.Enqueue(eventName);
    }

    /// <summary>
    /// Hashing on the device: SHA-256 of the salt and the UTF-8 value, as Base64.
    /// </summary>
    public class SecurityHandler : ISecurityHandler
    {
        public string GetHash(string value) => GetHash(value, new byte[0]);

        public string GetHash(string value, byte[] salt) =>
            Convert.ToBase64String(SHA256.HashData((salt ?? new byte[0]).Concat(Encoding.UTF8.GetBytes(value)).ToArray()));
    }

    /// <summary>
    /// The sign-in service's parameters for this device (Android's hold the activity that shows the sign-in).
    /// </summary>
    public class DevicePlatformParameters : ADALPlatformParameters
    {
    }

    /// <summary>
    /// The platform parameters a page renderer gives a page: the sign-in service's, asked for by type.
    /// </summary>
    public class PlatformParameters : IPlatformParameters<ADALPlatformParameters>
    {
        public PlatformParameters(ADALPlatformParameters parameter)
        {
            Parameter = parameter;
        }

        public ADALPlatformParameters Parameter { get; }

        public T GetParameter<T>() => Parameter is T parameter ? parameter : default;
    }
}
