/*
 * Runs the add, update, fetch and access-check calls for a typed entity collection by handing the
 * request's query options and the client's authentication provider to the client's provider. Each
 * call has a token-free overload that passes CancellationToken.None. Fetched results are wrapped
 * in a page. When that page looks full, a follow-up request is prepared with Skip advanced by Top.
 * Deletion throws unless a subclass overrides it.
 */
using Microsoft.Graph;
using RalreTia.Services.Resource.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Core
{
    public abstract class EntityCollectionRequest<T> : BaseRequest, IEntityCollectionRequest<T> where T : ModelBase, new()
    {
        /// <summary>
        /// Re-exposes the base client as IEntityClient; the constructor only accepts an
        /// IEntityClient, so this cast succeeds.
        /// </summary>
        protected IEntityClient Client => base.Client as IEntityClient;

        public EntityCollectionRequest(IEntityClient client, QueryOptions options) : base(client, options)
        {
        }

        public async Task<T> AddAsync(T entity)
        {
            return await AddAsync(entity, CancellationToken.None);
        }

        public async Task<T> AddAsync(T entity, CancellationToken cancellationToken)
        {
            // A single add goes through the batch path as a one-element array and returns the
            // first result, or null when the provider returns none.
            return (await AddAsync(new T[] { entity }, cancellationToken)).FirstOrDefault();
        }

        public async Task<IEnumerable<T>> AddAsync(IEnumerable<T> entities)
        {
            return await AddAsync(entities, CancellationToken.None);
        }

        public virtual async Task<IEnumerable<T>> AddAsync(IEnumerable<T> entities, CancellationToken cancellationToken)
        {
            return await Client.Provider.AddAsync<T>(Client.AuthenticationProvider, entities, QueryOptions, cancellationToken);
        }

        public async Task<IEnumerable<T>> UpdateAsync(IEnumerable<T> entities)
        {
            return await UpdateAsync(entities, CancellationToken.None);
        }

        public virtual async Task<IEnumerable<T>> UpdateAsync(IEnumerable<T> entities, CancellationToken cancellationToken)
        {
            return await Client.Provider.UpdateAsync<T>(Client.AuthenticationProvider, entities, null, QueryOptions, cancellationToken);
        }

        public async Task<ICollectionPage<T>> GetAsync()
        {
            return await GetAsync(CancellationToken.None);
        }

        public virtual async Task<ICollectionPage<T>> GetAsync(CancellationToken cancellationToken)
        {
            IEnumerable<T> results = await Client.Provider.GetAllAsync<T>(Client.AuthenticationProvider, QueryOptions, cancellationToken);
            return TransformToCollectionPage(results);
        }

        public virtual async Task DeleteAsync(IEnumerable<T> entities)
        {
            await DeleteAsync(entities, CancellationToken.None);
        }

        public virtual Task DeleteAsync(IEnumerable<T> entities, CancellationToken cancellationToken)
        {
            // Throws by default; collections that support deletion must override this overload,
            // which the token-free overload also reaches.
            throw new NotSupportedException(string.Format(Constants.ErrorMethodNotSupported, nameof(DeleteAsync), typeof(T).Name));
        }

        public async Task<bool> IsAccessibleAsync()
        {
            return await IsAccessibleAsync(CancellationToken.None);
        }

        public async Task<bool> IsAccessibleAsync(CancellationToken cancellationToken)
        {
            return await Client.Provider.IsAuthorised<T>(Client.AuthenticationProvider, cancellationToken);
        }

        private QueryOptions CalcNextPageOptions(int pageCount)
        {
            // A result count equal to Top counts as a full page, so more may follow: Top 10, Skip
            // 20 and 10 results give Skip 30, while no Skip gives Skip 10. A short page returns
            // null.
            if (this.QueryOptions.TryGetValue(QueryType.Top, out int top) &&
                pageCount == top)
            {
                // Working on a clone leaves this request's options unchanged, so only the
                // next-page request sees the new Skip.
                var nextPage = QueryOptions.Clone(this.QueryOptions);
                if (!this.QueryOptions.TryGetValue(QueryType.Skip, out int skip))
                {
                    skip = top;
                }
                else
                {
                    skip += top;
                }

                nextPage[QueryType.Skip] = skip;

                return nextPage;
            }
            return null;
        }

        private ICollectionPage<T> TransformToCollectionPage(IEnumerable<T> results)
        {
            var response = CreatePage(results);

            // Empty results leave the next-page request uninitialized; otherwise it gets the
            // computed options, which are null after a short page.
            if (results.Any())
            {
                var nextPageOptions = CalcNextPageOptions(results.Count());
                response.InitializeNextPageRequest(Client, nextPageOptions);
            }
            return response;
        }

        protected virtual ICollectionPage<T> CreatePage(IEnumerable<T> results)
        {
            // Subclasses can override this to build a different page type; the default copies the
            // results into a list.
            return new CollectionPage<T>(results.ToList());
        }
    }
}
