/*
 * TestTenant gives every test the same tenant folder on disk, a new group with a drive for each
 * test, paths inside that drive, and an authentication provider that fills request details.
 * GraphProviderTests builds Graph clients with GraphServiceClientFactory and checks two things:
 * the token in RequestDetails goes out as a bearer header on each request, and a missing token is
 * refused with 401.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Graph;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Provider.Graph;
using Xunit;

namespace BraviNor.Tests.Part011
{
    /// <summary>
    /// The Graph tenant the tests share: one temporary folder named by GRAPH_TENANT_DIR for the
    /// whole test run (the stand-in reads it on each request), one group per test.
    /// </summary>
    public static class TestTenant
    {
        /// <summary>
        /// Lazy makes the folder get chosen once per process, on first use.
        /// </summary>
        private static readonly Lazy<string> _folder = new Lazy<string>(() =>
        {
            var folder = Environment.GetEnvironmentVariable("GRAPH_TENANT_DIR");
            if (string.IsNullOrWhiteSpace(folder))
            {
                folder = Path.Combine(Path.GetTempPath(), "tenant-" + Guid.NewGuid().ToString("N"));
                // Writing the variable back means anything that reads GRAPH_TENANT_DIR later in
                // this process sees the same folder.
                Environment.SetEnvironmentVariable("GRAPH_TENANT_DIR", folder);
                // Deletion is registered only for a folder created here. A folder named by the
                // variable beforehand is left in place.
                AppDomain.CurrentDomain.ProcessExit += (s, e) =>
                {
                    // An IOException during cleanup is ignored, so a locked file cannot fail the
                    // process exit.
                    try { System.IO.Directory.Delete(folder, true); } catch (IOException) { }
                };
            }
            return folder;
        });

        public static string Folder => _folder.Value;

        /// <summary>Creates a Unified group with an empty drive and gives its id.</summary>
        public static string NewGroup()
        {
            // A fresh GUID keeps groups apart across tests and across runs in the same folder.
            var id = Guid.NewGuid().ToString();
            var folder = Path.Combine(Folder, "groups", id);
            System.IO.Directory.CreateDirectory(folder);
            // group.json marks the group as Unified and names it after its id.
            System.IO.File.WriteAllText(Path.Combine(folder, "group.json"), "{\"displayName\": \"Company " + id + "\", \"groupTypes\": [\"Unified\"]}");
            return id;
        }

        /// <summary>The path of an item below the group's drive root.</summary>
        public static string DrivePath(string groupId, params string[] segments) =>
            Path.Combine(new[] { Folder, "groups", groupId, "drive" }.Concat(segments).ToArray());

        /// <summary>Fills the request details as the app does: token, client, group and user.</summary>
        public static RalreTia.Services.Resource.Core.IAuthenticationProvider Auth(string groupId, string token = "token-1") =>
            new RalreTia.Services.Resource.Core.DelegateAuthenticationProvider(d =>
            {
                // The token defaults to "token-1" but can be overridden for each group.
                d.AccessToken = token;
                // The verb tests expect these client and user values in each stored verb.
                d.ClientId = "client-1";
                d.GroupId = groupId;
                d.UserEmail = "user@example.org";
            });
    }

    public class GraphProviderTests
    {
        // --- jobs ---

        /// <summary>Notes the authorization header of each request on its way to the tenant.</summary>
        private class HeaderRecorder : System.Net.Http.DelegatingHandler
        {
            /// <summary>
            /// One entry per request passes through, in order. The entry is null if the request had
            /// no Authorization header.
            /// </summary>
            public readonly List<AuthenticationHeaderValue> Seen = new List<AuthenticationHeaderValue>();

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Seen.Add(request.Headers.Authorization);
                // The request goes on to the inner handler unchanged; recording is the only thing
                // this handler does.
                return base.SendAsync(request, cancellationToken);
            }
        }

        [Fact]
        public async Task CreateNewClient_SendsTheDetailsTokenAsBearer()
        {
            var group = TestTenant.NewGroup();
            var details = new RequestDetails { AccessToken = "first", GroupId = group };
            var recorder = new HeaderRecorder();
            var client = new GraphServiceClientFactory().CreateNewClient(details, recorder, false);

            var first = await client.Groups[group].Drive.Root.Children.Request().GetAsync();
            // The token is changed after the client was built. The second request must carry the
            // new value, which shows the header is read from the details on each request.
            details.AccessToken = "second";
            await client.Groups[group].Drive.Root.Children.Request().GetAsync();

            Assert.Empty(first);
            // The header's scheme is lowercase "bearer".
            Assert.Equal(new[] { "bearer first", "bearer second" }, recorder.Seen.Select(h => h.ToString()));
        }

        // --- rules and error paths ---

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        public async Task CreateNewClient_WithoutAToken_IsRefusedByTheService(string token)
        {
            var group = TestTenant.NewGroup();
            // Both null and empty tokens build a client without error. The refusal only comes back
            // from the service.
            var client = new GraphServiceClientFactory().CreateNewClient(new RequestDetails { AccessToken = token, GroupId = group });

            var ex = await Assert.ThrowsAsync<ServiceException>(() => client.Groups[group].Drive.Root.Children.Request().GetAsync());

            // The service answers 401 with the error code InvalidAuthenticationToken.
            Assert.Equal(HttpStatusCode.Unauthorized, ex.StatusCode);
            Assert.Equal("InvalidAuthenticationToken", ex.Error.Code);
        }
    }
}
