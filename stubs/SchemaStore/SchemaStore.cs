// Stands in for the blob container that serves schemas: an HTTP server on 127.0.0.1 answering as a
// blob store does. Each subfolder of the folder it serves is a container, each file in it a blob.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Stubs
{
	/// <summary>
	/// Serves a folder of schemas on 127.0.0.1: <c>GET /</c> answers 200 (the connectivity probe),
	/// <c>GET /{container}?restype=container&amp;comp=list</c> gives the container's blob listing (XML),
	/// <c>GET /{container}/{blob}</c> gives the blob.
	/// </summary>
	public sealed class SchemaStore : IDisposable
	{
		private readonly string _folder;
		private readonly int _port;
		private HttpListener _listener;

		/// <param name="folder">The folder served: one subfolder per container (schema id).</param>
		/// <param name="port">The port to listen on; 0 picks a free one.</param>
		public SchemaStore(string folder, int port = 0)
		{
			_folder = Path.GetFullPath(folder ?? throw new ArgumentNullException(nameof(folder)));
			_port = port;
		}

		/// <summary>The store's base URI (with a trailing slash) once started.</summary>
		public Uri BaseUri { get; private set; }

		/// <summary>Starts listening and gives the base URI.</summary>
		public Uri Start()
		{
			if (_listener != null)
			{
				return BaseUri;
			}
			for (var attempt = 0; ; attempt++)
			{
				var port = _port != 0 ? _port : FreePort();
				var listener = new HttpListener();
				listener.Prefixes.Add($"http://127.0.0.1:{port}/");
				try
				{
					listener.Start();
				}
				catch (HttpListenerException) when (_port == 0 && attempt < 5)
				{
					// The free port was taken in between: try another.
					listener.Close();
					continue;
				}
				_listener = listener;
				BaseUri = new Uri($"http://127.0.0.1:{port}/");
				Task.Run(() => Listen(listener));
				return BaseUri;
			}
		}

		public void Dispose()
		{
			_listener?.Close();
			_listener = null;
		}

		/// <summary>As a program: <c>SchemaStore &lt;folder&gt; [port]</c>; prints the base URI and serves until stopped.</summary>
		public static void Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: SchemaStore <folder> [port]");
				Environment.Exit(2);
			}
			using (var store = new SchemaStore(args[0], args.Length > 1 ? int.Parse(args[1]) : 0))
			{
				Console.WriteLine(store.Start());
				var stopped = new ManualResetEventSlim();
				Console.CancelKeyPress += (sender, e) =>
				{
					e.Cancel = true;
					stopped.Set();
				};
				AppDomain.CurrentDomain.ProcessExit += (sender, e) => stopped.Set();
				stopped.Wait();
			}
		}

		private static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		private async Task Listen(HttpListener listener)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
				{
					return;
				}
				_ = Task.Run(() => Serve(context));
			}
		}

		private void Serve(HttpListenerContext context)
		{
			var request = context.Request;
			var response = context.Response;
			try
			{
				var path = request.Url.AbsolutePath.Trim('/').Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
				if (request.HttpMethod != "GET")
				{
					Reply(response, 405, "UnsupportedHttpVerb", "The resource doesn't support the specified HTTP verb.");
				}
				else if (path.Length == 0)
				{
					Send(response, 200, "text/plain", Encoding.UTF8.GetBytes("OK"));
				}
				else if (path.Any(p => p == "." || p == ".." || p.Contains('\\')))
				{
					Reply(response, 400, "InvalidUri", "The requested URI does not represent any resource on the server.");
				}
				else if (path.Length == 1)
				{
					var container = Path.Combine(_folder, path[0]);
					if (request.QueryString["restype"] != "container" || request.QueryString["comp"] != "list")
					{
						Reply(response, 400, "InvalidUri", "The requested URI does not represent any resource on the server.");
					}
					else if (!Directory.Exists(container))
					{
						Reply(response, 404, "ContainerNotFound", "The specified container does not exist.");
					}
					else
					{
						Send(response, 200, "application/xml", Encoding.UTF8.GetBytes(Listing(path[0], container)));
					}
				}
				else
				{
					var blob = Path.Combine(new[] { _folder }.Concat(path).ToArray());
					if (File.Exists(blob))
					{
						Send(response, 200, blob.EndsWith(".json", StringComparison.OrdinalIgnoreCase) ? "application/json" : "application/octet-stream", File.ReadAllBytes(blob));
					}
					else
					{
						Reply(response, 404, "BlobNotFound", "The specified blob does not exist.");
					}
				}
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
			{
				Reply(response, 500, "InternalError", "The server encountered an internal error.");
			}
			catch (HttpListenerException)
			{
				// The client went away.
			}
		}

		/// <summary>The container's blobs, every file below its folder, named by relative path with '/'.</summary>
		private string Listing(string name, string container)
		{
			var blobs = Directory.GetFiles(container, "*", SearchOption.AllDirectories)
				.Select(f => (Name: Path.GetRelativePath(container, f).Replace('\\', '/'), Length: new FileInfo(f).Length))
				.OrderBy(b => b.Name, StringComparer.Ordinal)
				.Select(b => $"<Blob><Name>{SecurityElement.Escape(b.Name)}</Name><Properties><Content-Length>{b.Length}</Content-Length></Properties></Blob>");
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
				+ $"<EnumerationResults ServiceEndpoint=\"{BaseUri}\" ContainerName=\"{SecurityElement.Escape(name)}\">"
				+ $"<Blobs>{string.Join(string.Empty, blobs)}</Blobs><NextMarker /></EnumerationResults>";
		}

		private static void Reply(HttpListenerResponse response, int status, string code, string message)
		{
			var xml = $"<?xml version=\"1.0\" encoding=\"utf-8\"?><Error><Code>{code}</Code><Message>{SecurityElement.Escape(message)}</Message></Error>";
			Send(response, status, "application/xml", Encoding.UTF8.GetBytes(xml));
		}

		private static void Send(HttpListenerResponse response, int status, string contentType, byte[] body)
		{
			response.StatusCode = status;
			response.ContentType = contentType;
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}
	}
}
