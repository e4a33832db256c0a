// Stands in for the Graph SDK v1-3 collection pages.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.Graph
{
	public interface ICollectionPage<T> : IList<T>
	{
		IList<T> CurrentPage { get; }
	}

	public class CollectionPage<T> : List<T>, ICollectionPage<T>
	{
		public CollectionPage() { }
		public CollectionPage(IEnumerable<T> items) : base(items) { }
		public IList<T> CurrentPage => this;
	}

	public interface IListItemsCollectionRequest
	{
		Task<IListItemsCollectionPage> GetAsync();
	}

	public interface IListItemsCollectionPage : ICollectionPage<ListItem>
	{
		IListItemsCollectionRequest NextPageRequest { get; }
	}

	public interface IWorkbookTableColumnsCollectionPage : ICollectionPage<WorkbookTableColumn>
	{
	}
}
