using RalreTia.Services.Resource.Core.Model;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// One page of results. The list members act on CurrentPage; NextPageRequest, when set, fetches
    /// the page after this one.
    /// </summary>
    public class CollectionPage<T> : ICollectionPage<T> where T : ModelBase, new()
    {
        public CollectionPage() : this(new List<T>())
        {
        }

        public CollectionPage(IList<T> currentPage)
        {
            CurrentPage = currentPage;
        }

        public IList<T> CurrentPage { get; private set; }

        public IDictionary<string, object> AdditionalData { get; set; }

        public IQueryableEntityCollectionRequest<T> NextPageRequest { get; protected set; }

        /// <summary>
        /// Sets NextPageRequest when nextPageOptions says more results are available.
        /// </summary>
        public virtual void InitializeNextPageRequest(IEntityClient client, QueryOptions nextPageOptions)
        {
            if (AreMoreAvailable(nextPageOptions))
            {
                NextPageRequest = new QueryableEntityCollectionRequest<T>(client, nextPageOptions);
            }
        }

        /// <summary>
        /// The collection request gives next page options only when this page was full.
        /// </summary>
        protected bool AreMoreAvailable(QueryOptions nextPageOptions)
        {
            return nextPageOptions != null;
        }

        /// <summary>
        /// Gives this page's items followed by those of every later page.
        /// </summary>
        public async Task<IEnumerable<T>> ResolveAllPagesAsync()
        {
            var items = new List<T>(CurrentPage);
            ICollectionPage<T> page = this;
            while (page.NextPageRequest != null)
            {
                page = await page.NextPageRequest.GetAsync();
                items.AddRange(page.CurrentPage);
            }
            return items;
        }

        public T this[int index]
        {
            get => CurrentPage[index];
            set => CurrentPage[index] = value;
        }

        public int Count => CurrentPage.Count;

        public bool IsReadOnly => CurrentPage.IsReadOnly;

        public void Add(T item) => CurrentPage.Add(item);

        public void Clear() => CurrentPage.Clear();

        public bool Contains(T item) => CurrentPage.Contains(item);

        public void CopyTo(T[] array, int arrayIndex) => CurrentPage.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => CurrentPage.GetEnumerator();

        public int IndexOf(T item) => CurrentPage.IndexOf(item);

        public void Insert(int index, T item) => CurrentPage.Insert(index, item);

        public bool Remove(T item) => CurrentPage.Remove(item);

        public void RemoveAt(int index) => CurrentPage.RemoveAt(index);

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
