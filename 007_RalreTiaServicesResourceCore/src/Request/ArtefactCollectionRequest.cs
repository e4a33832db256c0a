/*
 * A request against one artefact collection, identified by a string and typed by model T, that
 * forwards reads and writes to the client's provider. Expand, Filter, OrderBy, Select and Top each
 * hand their argument to OnAddQueryOption under its QueryType and return the same instance, so
 * they can be chained before GetAsync or AddAsync. Every provider call passes the client's
 * authentication provider, the identifier and the current QueryOptions.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Core.Request
{
    public class ArtefactCollectionRequest<T> : BaseRequest, IArtefactCollectionRequest where T : ModelBase, new()
    {
        protected string Identifier { get; set; }

        public ArtefactCollectionRequest(string identifier, IArtefactClient client, QueryOptions options) : base(client, options)
        {
            // A null identifier is rejected at construction, so provider calls never receive one.
            Identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
        }

        /// <summary>
        /// Hides the base Client so that Provider and AuthenticationProvider can be reached; as
        /// gives null if the stored client is not an IArtefactClient.
        /// </summary>
        protected new IArtefactClient Client => base.Client as IArtefactClient;

        public async Task AddAsync(Artefact artefact)
        {
            // The overloads without a token pass CancellationToken.None, so they cannot be
            // cancelled.
            await AddAsync(artefact, CancellationToken.None);
        }

        public async Task AddAsync(Artefact artefact, CancellationToken cancellationToken)
        {
            await Client.Provider.AddAsync<T>(Client.AuthenticationProvider, artefact, Identifier, QueryOptions, cancellationToken);
        }

        public async Task<IEnumerable<Artefact>> GetAsync()
        {
            return await GetAsync(CancellationToken.None);
        }

        public async Task<IEnumerable<Artefact>> GetAsync(CancellationToken cancellationToken)
        {
            return await Client.Provider.GetAllAsync<T>(Client.AuthenticationProvider, Identifier, QueryOptions, cancellationToken);
        }

        public IArtefactCollectionRequest Expand(Expression<Func<Artefact, object>> expandExpression)
        {
            OnAddQueryOption(QueryType.Expand, expandExpression);
            return this;
        }

        public IArtefactCollectionRequest Filter(Expression<Func<Artefact, bool>> filterExpression)
        {
            OnAddQueryOption(QueryType.Filter, filterExpression);
            return this;
        }

        public IArtefactCollectionRequest OrderBy(string value)
        {
            OnAddQueryOption(QueryType.OrderBy, value);
            return this;
        }

        public IArtefactCollectionRequest Select(Expression<Func<Artefact, object>> selectExpression)
        {
            OnAddQueryOption(QueryType.Select, selectExpression);
            return this;
        }

        public IArtefactCollectionRequest Top(int value)
        {
            OnAddQueryOption(QueryType.Top, value);
            return this;
        }
    }
}
