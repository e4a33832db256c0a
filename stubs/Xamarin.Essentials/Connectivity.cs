// Stands in for Xamarin.Essentials' Connectivity: the device's network state, read from the setting
// NETWORK_ACCESS (a NetworkAccess name, Internet when unset) so that the device can be taken offline.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The device's network connection.
    /// </summary>
    public static class Connectivity
    {
        /// <summary>
        /// The current network access; an unreadable setting gives <see cref="NetworkAccess.Unknown"/>.
        /// </summary>
        public static NetworkAccess NetworkAccess
        {
            get
            {
                var setting = Environment.GetEnvironmentVariable("NETWORK_ACCESS");
                if (string.IsNullOrWhiteSpace(setting))
                    return NetworkAccess.Internet;
                return Enum.TryParse(setting.Trim(), true, out NetworkAccess access) && Enum.IsDefined(typeof(NetworkAccess), access)
                    ? access
                    : NetworkAccess.Unknown;
            }
        }
    }

    /// <summary>
    /// How far the device's network reaches.
    /// </summary>
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }
}
