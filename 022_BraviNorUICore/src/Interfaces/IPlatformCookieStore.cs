using System.Collections.Generic;
using System.Net;

namespace BraviNor.UI.Core.Interfaces
{
    /// <summary>
    ///     Type that exposes ADAL cookies to the UI layer.
    /// </summary>
    public interface IPlatformCookieStore
    {
        /// <summary>
        ///     Gets a collection of cookies that were retained following the a call into an authority
        ///     endpoint where the <see cref="IPlatformParameters" /> has been wrapped as a WebView control.
        /// </summary>
        IEnumerable<Cookie> CurrentCookies { get; }

        /// <summary>
        ///     A development tool that can be used for troubleshooting.
        /// </summary>
        void DumpAllCookiesToLog();

        /// <summary>
        ///     Deletes all the cookies that match the domain name given.
        /// </summary>
        /// <param name="url">URL.</param>
        void DeleteAllCookiesForSite(string url);
    }
}
