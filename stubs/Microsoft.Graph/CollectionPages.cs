// Stands in for the Graph SDK v1-3 collection pages.
using System.Collections.Generic;

namespace Microsoft.Graph
{
	public interface ICollectionPage<T> : IList<T>
	{
		IList<T> CurrentPage { get; }
	}

	/// <summary>One page of a collection; the items are the page itself.</summary>
	public class CollectionPage<T> : List<T>, ICollectionPage<T>
	{
		public IList<T> CurrentPage => this;

		/// <summary>Called with the service's next link; only pages that callers follow keep it.</summary>
		internal virtual void InitializeNextPageRequest(IBaseClient client, string nextPageLinkString)
		{
		}
	}

	/// <summary>
	/// Unlike the SDK's collection pages, which each carry a NextPageRequest built from the
	/// service's next link, this page and the ones below keep no next link. Only
	/// ListItemsCollectionPage can be followed.
	/// </summary>
	public interface IGraphServiceGroupsCollectionPage : ICollectionPage<Group> { }
	public class GraphServiceGroupsCollectionPage : CollectionPage<Group>, IGraphServiceGroupsCollectionPage { }

	public interface IDriveItemChildrenCollectionPage : ICollectionPage<DriveItem> { }
	public class DriveItemChildrenCollectionPage : CollectionPage<DriveItem>, IDriveItemChildrenCollectionPage { }

	public interface IWorkbookWorksheetTablesCollectionPage : ICollectionPage<WorkbookTable> { }
	public class WorkbookWorksheetTablesCollectionPage : CollectionPage<WorkbookTable>, IWorkbookWorksheetTablesCollectionPage { }

	public interface IWorkbookTableColumnsCollectionPage : ICollectionPage<WorkbookTableColumn> { }
	public class WorkbookTableColumnsCollectionPage : CollectionPage<WorkbookTableColumn>, IWorkbookTableColumnsCollectionPage { }

	public interface IWorkbookTableRowsCollectionPage : ICollectionPage<WorkbookTableRow> { }
	public class WorkbookTableRowsCollectionPage : CollectionPage<WorkbookTableRow>, IWorkbookTableRowsCollectionPage { }

	public interface ISiteListsCollectionPage : ICollectionPage<List> { }
	public class SiteListsCollectionPage : CollectionPage<List>, ISiteListsCollectionPage { }

	public interface IListItemsCollectionPage : ICollectionPage<ListItem>
	{
		IListItemsCollectionRequest NextPageRequest { get; }
	}

	public class ListItemsCollectionPage : CollectionPage<ListItem>, IListItemsCollectionPage
	{
		public IListItemsCollectionRequest NextPageRequest { get; private set; }

		internal override void InitializeNextPageRequest(IBaseClient client, string nextPageLinkString)
		{
			NextPageRequest = new ListItemsCollectionRequest(nextPageLinkString, client, null);
		}
	}
}
