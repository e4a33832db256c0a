/*
 * Fetches a schema kept as JSON blobs in an Azure Blob Storage container. It lists the container
 * named by schemaId under basePath, then downloads every listed blob concurrently over one
 * HttpClient. Each blob that parses as a JSON object is merged into a single JObject, and that
 * object's text is returned. A listing or blob request with a non-success status contributes
 * nothing instead of throwing, so failures show up as an empty result string. An injected
 * HttpMessageHandler is shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using RalreTia.Services.Schema.Extensions;

namespace RalreTia.Services.Schema.AzureBlobStorage
{
	public class AzureBlobStorageProvider : ISchemaProvider
	{
		private HttpMessageHandler _handler;

		public AzureBlobStorageProvider(): this(null) {}
		public AzureBlobStorageProvider(HttpMessageHandler handler)
		{
			_handler = handler;
		}

		public async Task<string> GetSchemaAsync(string basePath, string schemaId)
		{
			if (!Uri.TryCreate(basePath, UriKind.Absolute, out var baseUri))
				throw new ArgumentException(Constants.ErrorBasePathMustBeUri);

			if (string.IsNullOrWhiteSpace(schemaId))
				throw new ArgumentNullException(nameof(schemaId));

			var schema = await SendSchemaRequest(baseUri, schemaId);
			// An empty merged object, whether from no blobs or none that parsed, becomes
			// string.Empty.
			return schema.HasValues? schema.ToString():string.Empty;
		}

		private async Task<JObject> SendSchemaRequest(Uri baseUri, string schemaId)
		{
			var response = new JObject();

			// Passing false for disposeHandler keeps an injected handler usable after this client
			// is disposed, so the next call can reuse it.
			using (var client = _handler!=null ? new HttpClient(_handler, false) : new HttpClient())
			{

				var entities = await QueryBlobForEntityList(baseUri, schemaId, client);

				if (entities.Count() <= 0) return response;

				var querySchemaTasks = entities.Select( e => QuerySchema(baseUri, schemaId, e, client));

				// WhenAll returns results in listing order, so the blobs are merged in the order
				// the container listing gave them.
				var packets = await Task.WhenAll(querySchemaTasks);

				foreach (var packet in packets)
				{
					// Load results
					if (packet != null) response.Merge(packet);
				}

				return response;
			}
		}


		private async Task<IEnumerable<string>> QueryBlobForEntityList(Uri baseUri, string schemaId, HttpClient client)
		{
			// Relative resolution against baseUri replaces the last path segment when basePath
			// lacks a trailing slash. The query string asks the Blob service to list the
			// container's blobs.
			var schemaRootUri = new Uri(baseUri, schemaId + "?restype=container&comp=list");
			Trace.TraceInformation(string.Format(Constants.InfoQueryingSchemaDirectory,schemaId,schemaRootUri.ToString()));

			using (var resp =await client.GetAsync(schemaRootUri))
			{

				if (resp.IsSuccessStatusCode)
				{
					var apiResult = await resp.Content.ReadAsStringAsync();
					return ParseXml(apiResult);
				}

				// A failed listing returns no names, so SendSchemaRequest returns an empty object
				// without sending any blob request.
				return new List<string>();
			}
		}


		private IEnumerable<string> ParseXml(string xml)
		{
			var responseXml = XElement.Parse(xml);
			// Reads the Blob service list response, which has the shape EnumerationResults, then
			// Blobs, then Blob, then Name.
			var blobList = responseXml.Element("Blobs").Elements("Blob");

			return blobList.Select(i => i.Element("Name").Value);
		}


		private async Task<JObject> QuerySchema(Uri baseUri, string schemaId, string entity, HttpClient client)
		{
			var schemaUri = new Uri(baseUri, schemaId + "/" + entity);
			Trace.TraceInformation(string.Format(Constants.InfoSchemaRequest,schemaId,schemaUri.ToString()));

			using (var resp =await client.GetAsync(schemaUri))
			{

				// Return a valid JObject
				if (resp.IsSuccessStatusCode)
				{
					var apiResult = await resp.Content.ReadAsStringAsync();
					if (apiResult.TryToJObject(out var schemaPart)) return schemaPart;
				}

				// Null marks a failed or non-JSON blob, and the merge loop skips it.
				return null;
			}
		}
	}
}
