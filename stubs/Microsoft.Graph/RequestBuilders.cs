// Stands in for the Graph SDK v1-3 request builders and requests the callers chain:
// groups, a group's drive (items, paths, children, content, workbooks) and its root site's lists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Graph
{
	public class BaseRequestBuilder
	{
		public BaseRequestBuilder(string requestUrl, IBaseClient client)
		{
			RequestUrl = requestUrl;
			Client = client;
		}

		public IBaseClient Client { get; }
		public string RequestUrl { get; }

		public string AppendSegmentToRequestUrl(string urlSegment) => RequestUrl + "/" + urlSegment;

		/// <summary>
		/// Unlike the SDK's indexers, which append the id as given, this escapes it and turns null
		/// into an empty segment. For example, id "a/b c" gives ".../a%2Fb%20c" here and ".../a/b
		/// c" in the SDK.
		/// </summary>
		protected string AppendKey(string key) => AppendSegmentToRequestUrl(Uri.EscapeDataString(key ?? string.Empty));
	}

	// Groups

	public class GraphServiceGroupsCollectionRequestBuilder : BaseRequestBuilder
	{
		public GraphServiceGroupsCollectionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public GroupRequestBuilder this[string id] => new GroupRequestBuilder(AppendKey(id), Client);
		public IGraphServiceGroupsCollectionRequest Request(IEnumerable<Option> options = null) => new GraphServiceGroupsCollectionRequest(RequestUrl, Client, options);
	}

	public interface IGraphServiceGroupsCollectionRequest : ICollectionRequest<Group, IGraphServiceGroupsCollectionPage, IGraphServiceGroupsCollectionRequest> { }

	public class GraphServiceGroupsCollectionRequest : CollectionRequest<Group, IGraphServiceGroupsCollectionPage, IGraphServiceGroupsCollectionRequest, GraphServiceGroupsCollectionPage>, IGraphServiceGroupsCollectionRequest
	{
		public GraphServiceGroupsCollectionRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options) : base(requestUrl, client, options) { }
	}

	public class GroupRequestBuilder : BaseRequestBuilder
	{
		public GroupRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public DriveRequestBuilder Drive => new DriveRequestBuilder(AppendSegmentToRequestUrl("drive"), Client);
		public GroupSitesCollectionRequestBuilder Sites => new GroupSitesCollectionRequestBuilder(AppendSegmentToRequestUrl("sites"), Client);
	}

	// Drive

	public class DriveRequestBuilder : BaseRequestBuilder
	{
		public DriveRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public IDriveItemRequestBuilder Root => new DriveItemRequestBuilder(AppendSegmentToRequestUrl("root"), Client);
		public DriveItemsCollectionRequestBuilder Items => new DriveItemsCollectionRequestBuilder(AppendSegmentToRequestUrl("items"), Client);
	}

	public class DriveItemsCollectionRequestBuilder : BaseRequestBuilder
	{
		public DriveItemsCollectionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public IDriveItemRequestBuilder this[string id] => new DriveItemRequestBuilder(AppendKey(id), Client);
	}

	public interface IDriveItemRequestBuilder
	{
		DriveItemChildrenCollectionRequestBuilder Children { get; }
		DriveItemContentRequestBuilder Content { get; }
		WorkbookRequestBuilder Workbook { get; }
		IDriveItemRequestBuilder ItemWithPath(string path);
		IDriveItemRequest Request(IEnumerable<Option> options = null);
	}

	public class DriveItemRequestBuilder : BaseRequestBuilder, IDriveItemRequestBuilder
	{
		public DriveItemRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public DriveItemChildrenCollectionRequestBuilder Children => new DriveItemChildrenCollectionRequestBuilder(AppendSegmentToRequestUrl("children"), Client);
		public DriveItemContentRequestBuilder Content => new DriveItemContentRequestBuilder(AppendSegmentToRequestUrl("content"), Client);
		public WorkbookRequestBuilder Workbook => new WorkbookRequestBuilder(AppendSegmentToRequestUrl("workbook"), Client);

		/// <summary>The item at a path below this one (root:/a/b:); '/' and '\' both separate folders.</summary>
		public IDriveItemRequestBuilder ItemWithPath(string path)
		{
			// The SDK puts the path between the colons without escaping it or treating '\' as a
			// separator. This one splits on both '/' and '\', drops empty segments and escapes
			// each segment. For example, "\Docs\\My File.xlsx" under root gives
			// "root:/Docs/My%20File.xlsx:".
			var segments = (path ?? string.Empty).Split('/', '\\').Where(s => s.Length > 0).Select(Uri.EscapeDataString);
			return new DriveItemRequestBuilder($"{RequestUrl}:/{string.Join("/", segments)}:", Client);
		}

		public IDriveItemRequest Request(IEnumerable<Option> options = null) => new DriveItemRequest(RequestUrl, Client, options);
	}

	public interface IDriveItemRequest : IBaseRequest
	{
		Task<DriveItem> GetAsync(CancellationToken cancellationToken);
	}

	public class DriveItemRequest : BaseRequest, IDriveItemRequest
	{
		public DriveItemRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options) : base(requestUrl, client, options) { }
		public Task<DriveItem> GetAsync(CancellationToken cancellationToken) => SendAsync<DriveItem>(null, cancellationToken);
	}

	public class DriveItemChildrenCollectionRequestBuilder : BaseRequestBuilder
	{
		public DriveItemChildrenCollectionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public IDriveItemChildrenCollectionRequest Request(IEnumerable<Option> options = null) => new DriveItemChildrenCollectionRequest(RequestUrl, Client, options);
	}

	public interface IDriveItemChildrenCollectionRequest : ICollectionRequest<DriveItem, IDriveItemChildrenCollectionPage, IDriveItemChildrenCollectionRequest> { }

	public class DriveItemChildrenCollectionRequest : CollectionRequest<DriveItem, IDriveItemChildrenCollectionPage, IDriveItemChildrenCollectionRequest, DriveItemChildrenCollectionPage>, IDriveItemChildrenCollectionRequest
	{
		public DriveItemChildrenCollectionRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options) : base(requestUrl, client, options) { }
	}

	public class DriveItemContentRequestBuilder : BaseRequestBuilder
	{
		public DriveItemContentRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public IDriveItemContentRequest Request(IEnumerable<Option> options = null) => new DriveItemContentRequest(RequestUrl, Client, options);
	}

	public interface IDriveItemContentRequest : IBaseRequest
	{
		Task<Stream> GetAsync(CancellationToken cancellationToken = default, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead);
		Task<T> PutAsync<T>(Stream content, CancellationToken cancellationToken = default, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead) where T : DriveItem;
	}

	public class DriveItemContentRequest : BaseRequest, IDriveItemContentRequest
	{
		public DriveItemContentRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options) : base(requestUrl, client, options) { }

		public Task<Stream> GetAsync(CancellationToken cancellationToken = default, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead)
		{
			Method = "GET";
			return SendStreamRequestAsync(null, cancellationToken, completionOption);
		}

		public Task<T> PutAsync<T>(Stream content, CancellationToken cancellationToken = default, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead) where T : DriveItem
		{
			Method = "PUT";
			return SendAsync<T>(content, cancellationToken, completionOption);
		}
	}

	// Workbook

	public class WorkbookRequestBuilder : BaseRequestBuilder
	{
		public WorkbookRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public WorkbookWorksheetsCollectionRequestBuilder Worksheets => new WorkbookWorksheetsCollectionRequestBuilder(AppendSegmentToRequestUrl("worksheets"), Client);
		public WorkbookCreateSessionRequestBuilder CreateSession(bool? persistChanges = null) => new WorkbookCreateSessionRequestBuilder(AppendSegmentToRequestUrl("createSession"), Client, persistChanges);
		public WorkbookCloseSessionRequestBuilder CloseSession() => new WorkbookCloseSessionRequestBuilder(AppendSegmentToRequestUrl("closeSession"), Client);
	}

	public class WorkbookWorksheetsCollectionRequestBuilder : BaseRequestBuilder
	{
		public WorkbookWorksheetsCollectionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public WorkbookWorksheetRequestBuilder this[string id] => new WorkbookWorksheetRequestBuilder(AppendKey(id), Client);
	}

	public class WorkbookWorksheetRequestBuilder : BaseRequestBuilder
	{
		public WorkbookWorksheetRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public WorkbookWorksheetTablesCollectionRequestBuilder Tables => new WorkbookWorksheetTablesCollectionRequestBuilder(AppendSegmentToRequestUrl("tables"), Client);
	}

	public class WorkbookWorksheetTablesCollectionRequestBuilder : BaseRequestBuilder
	{
		public WorkbookWorksheetTablesCollectionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public WorkbookTableRequestBuilder this[string id] => new WorkbookTableRequestBuilder(AppendKey(id), Client);
		public IWorkbookWorksheetTablesCollectionRequest Request(IEnumerable<Option> options = null) => new WorkbookWorksheetTablesCollectionRequest(RequestUrl, Client, options);
	}

	public interface IWorkbookWorksheetTablesCollectionRequest : ICollectionRequest<WorkbookTable, IWorkbookWorksheetTablesCollectionPage, IWorkbookWorksheetTablesCollectionRequest> { }

	public class WorkbookWorksheetTablesCollectionRequest : CollectionRequest<WorkbookTable, IWorkbookWorksheetTablesCollectionPage, IWorkbookWorksheetTablesCollectionRequest, WorkbookWorksheetTablesCollectionPage>, IWorkbookWorksheetTablesCollectionRequest
	{
		public WorkbookWorksheetTablesCollectionRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options) : base(requestUrl, client, options) { }
	}

	public class WorkbookTableRequestBuilder : BaseRequestBuilder
	{
		public WorkbookTableRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public WorkbookTableColumnsCollectionRequestBuilder Columns => new WorkbookTableColumnsCollectionRequestBuilder(AppendSegmentToRequestUrl("columns"), Client);
		public WorkbookTableRowsCollectionRequestBuilder Rows => new WorkbookTableRowsCollectionRequestBuilder(AppendSegmentToRequestUrl("rows"), Client);
	}

	public class WorkbookTableColumnsCollectionRequestBuilder : BaseRequestBuilder
	{
		public WorkbookTableColumnsCollectionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public IWorkbookTableColumnsCollectionRequest Request(IEnumerable<Option> options = null) => new WorkbookTableColumnsCollectionRequest(RequestUrl, Client, options);
	}

	public interface IWorkbookTableColumnsCollectionRequest : ICollectionRequest<WorkbookTableColumn, IWorkbookTableColumnsCollectionPage, IWorkbookTableColumnsCollectionRequest> { }

	public class WorkbookTableColumnsCollectionRequest : CollectionRequest<WorkbookTableColumn, IWorkbookTableColumnsCollectionPage, IWorkbookTableColumnsCollectionRequest, WorkbookTableColumnsCollectionPage>, IWorkbookTableColumnsCollectionRequest
	{
		public WorkbookTableColumnsCollectionRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options) : base(requestUrl, client, options) { }
	}

	public class WorkbookTableRowsCollectionRequestBuilder : BaseRequestBuilder
	{
		public WorkbookTableRowsCollectionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public IWorkbookTableRowsCollectionRequest Request(IEnumerable<Option> options = null) => new WorkbookTableRowsCollectionRequest(RequestUrl, Client, options);
		public WorkbookTableRowItemAtRequestBuilder ItemAt(int index) => new WorkbookTableRowItemAtRequestBuilder(AppendSegmentToRequestUrl($"itemAt(index={index})"), Client);
	}

	public interface IWorkbookTableRowsCollectionRequest : ICollectionRequest<WorkbookTableRow, IWorkbookTableRowsCollectionPage, IWorkbookTableRowsCollectionRequest> { }

	public class WorkbookTableRowsCollectionRequest : CollectionRequest<WorkbookTableRow, IWorkbookTableRowsCollectionPage, IWorkbookTableRowsCollectionRequest, WorkbookTableRowsCollectionPage>, IWorkbookTableRowsCollectionRequest
	{
		public WorkbookTableRowsCollectionRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options) : base(requestUrl, client, options) { }
	}

	public class WorkbookTableRowItemAtRequestBuilder : BaseRequestBuilder
	{
		public WorkbookTableRowItemAtRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public IWorkbookTableRowItemAtRequest Request(IEnumerable<Option> options = null) => new WorkbookTableRowItemAtRequest(RequestUrl, Client, options);
	}

	public interface IWorkbookTableRowItemAtRequest : IBaseRequest { }

	/// <summary>The row at an index (GET reads it); sent with Method DELETE, it removes the row.</summary>
	public class WorkbookTableRowItemAtRequest : BaseRequest, IWorkbookTableRowItemAtRequest
	{
		/// <summary>
		/// The SDK's version of this request has typed calls, such as GetAsync returning the row.
		/// This one declares none, so callers set Method and send it themselves.
		/// </summary>
		public WorkbookTableRowItemAtRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options) : base(requestUrl, client, options) { }
	}

	public class WorkbookCreateSessionRequestBuilder : BaseRequestBuilder
	{
		private readonly bool? _persistChanges;

		public WorkbookCreateSessionRequestBuilder(string requestUrl, IBaseClient client, bool? persistChanges) : base(requestUrl, client)
		{
			_persistChanges = persistChanges;
		}

		public IWorkbookCreateSessionRequest Request(IEnumerable<Option> options = null) => new WorkbookCreateSessionRequest(RequestUrl, Client, options, _persistChanges);
	}

	public interface IWorkbookCreateSessionRequest : IBaseRequest
	{
		Task<WorkbookSessionInfo> PostAsync(CancellationToken cancellationToken);
	}

	public class WorkbookCreateSessionRequest : BaseRequest, IWorkbookCreateSessionRequest
	{
		private readonly bool? _persistChanges;

		public WorkbookCreateSessionRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options, bool? persistChanges) : base(requestUrl, client, options)
		{
			_persistChanges = persistChanges;
			Method = "POST";
		}

		public Task<WorkbookSessionInfo> PostAsync(CancellationToken cancellationToken) => SendAsync<WorkbookSessionInfo>(new { persistChanges = _persistChanges }, cancellationToken);
	}

	public class WorkbookCloseSessionRequestBuilder : BaseRequestBuilder
	{
		public WorkbookCloseSessionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public IWorkbookCloseSessionRequest Request(IEnumerable<Option> options = null) => new WorkbookCloseSessionRequest(RequestUrl, Client, options);
	}

	public interface IWorkbookCloseSessionRequest : IBaseRequest
	{
		Task PostAsync();
	}

	public class WorkbookCloseSessionRequest : BaseRequest, IWorkbookCloseSessionRequest
	{
		public WorkbookCloseSessionRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options) : base(requestUrl, client, options)
		{
			Method = "POST";
		}

		/// <summary>
		/// Only a parameterless PostAsync is given, always sent with CancellationToken.None, where
		/// the SDK also offers an overload that takes a token.
		/// </summary>
		public Task PostAsync() => SendAsync(null, CancellationToken.None);
	}

	// Sites and lists

	public class GroupSitesCollectionRequestBuilder : BaseRequestBuilder
	{
		public GroupSitesCollectionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public SiteRequestBuilder this[string id] => new SiteRequestBuilder(AppendKey(id), Client);
	}

	public class SiteRequestBuilder : BaseRequestBuilder
	{
		public SiteRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public SiteListsCollectionRequestBuilder Lists => new SiteListsCollectionRequestBuilder(AppendSegmentToRequestUrl("lists"), Client);
	}

	public class SiteListsCollectionRequestBuilder : BaseRequestBuilder
	{
		public SiteListsCollectionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public ListRequestBuilder this[string id] => new ListRequestBuilder(AppendKey(id), Client);
		public ISiteListsCollectionRequest Request(IEnumerable<Option> options = null) => new SiteListsCollectionRequest(RequestUrl, Client, options);
	}

	public interface ISiteListsCollectionRequest : ICollectionRequest<List, ISiteListsCollectionPage, ISiteListsCollectionRequest> { }

	public class SiteListsCollectionRequest : CollectionRequest<List, ISiteListsCollectionPage, ISiteListsCollectionRequest, SiteListsCollectionPage>, ISiteListsCollectionRequest
	{
		public SiteListsCollectionRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options) : base(requestUrl, client, options) { }
	}

	public class ListRequestBuilder : BaseRequestBuilder
	{
		public ListRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public ListItemsCollectionRequestBuilder Items => new ListItemsCollectionRequestBuilder(AppendSegmentToRequestUrl("items"), Client);
		public IListRequest Request(IEnumerable<Option> options = null) => new ListRequest(RequestUrl, Client, options);
	}

	public interface IListRequest : IBaseRequest
	{
		Task<List> GetAsync(CancellationToken cancellationToken);
	}

	public class ListRequest : BaseRequest, IListRequest
	{
		public ListRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options) : base(requestUrl, client, options) { }
		public Task<List> GetAsync(CancellationToken cancellationToken) => SendAsync<List>(null, cancellationToken);
	}

	public class ListItemsCollectionRequestBuilder : BaseRequestBuilder
	{
		public ListItemsCollectionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public ListItemRequestBuilder this[string id] => new ListItemRequestBuilder(AppendKey(id), Client);
		public IListItemsCollectionRequest Request(IEnumerable<Option> options = null) => new ListItemsCollectionRequest(RequestUrl, Client, options);
	}

	public interface IListItemsCollectionRequest : ICollectionRequest<ListItem, IListItemsCollectionPage, IListItemsCollectionRequest> { }

	public class ListItemsCollectionRequest : CollectionRequest<ListItem, IListItemsCollectionPage, IListItemsCollectionRequest, ListItemsCollectionPage>, IListItemsCollectionRequest
	{
		public ListItemsCollectionRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options) : base(requestUrl, client, options) { }
	}

	public class ListItemRequestBuilder : BaseRequestBuilder
	{
		public ListItemRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client) { }
		public IListItemRequest Request(IEnumerable<Option> options = null) => new ListItemRequest(RequestUrl, Client, options);
	}

	public interface IListItemRequest : IBaseRequest
	{
		Task DeleteAsync(CancellationToken cancellationToken);
	}

	public class ListItemRequest : BaseRequest, IListItemRequest
	{
		public ListItemRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options) : base(requestUrl, client, options) { }

		public Task DeleteAsync(CancellationToken cancellationToken)
		{
			Method = "DELETE";
			return SendAsync(null, cancellationToken);
		}
	}
}
