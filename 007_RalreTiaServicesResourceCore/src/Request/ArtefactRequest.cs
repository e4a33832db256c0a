/*
 * Fetches one artefact of an entity through the client's artefact provider, passing the
 * authentication provider, the entity identifier, the artefact's string form and the query
 * options. Select and Expand store expressions over Artefact under their own query types and
 * return this request.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Core.Request
{
    /// <summary>
    /// Request for one artefact of an entity, found by its path (TransactionType/Name). Select and
    /// Expand record an option on this request and return it.
    /// </summary>
    public class ArtefactRequest<T> : BaseRequest, IArtefactRequest where T : ModelBase, new()
    {
        /// <summary>
        /// Neither argument is checked; a null artefact fails only later, when GetAsync calls
        /// ToString on it.
        /// </summary>
        public ArtefactRequest(string identifier, Artefact artefact, IArtefactClient client, QueryOptions options) : base(client, options)
        {
            Identifier = identifier;
            Artefact = artefact;
        }

        protected string Identifier { get; private set; }

        protected Artefact Artefact { get; private set; }

        protected new IArtefactClient Client => base.Client as IArtefactClient;

        public IArtefactRequest Select(Expression<Func<Artefact, object>> selectExpression)
        {
            OnAddQueryOption(QueryType.Select, selectExpression);
            return this;
        }

        public IArtefactRequest Expand(Expression<Func<Artefact, object>> expandExpression)
        {
            OnAddQueryOption(QueryType.Expand, expandExpression);
            return this;
        }

        public async Task<Artefact> GetAsync()
        {
            return await GetAsync(CancellationToken.None);
        }

        public async Task<Artefact> GetAsync(CancellationToken cancellationToken)
        {
            // T is used only as the provider's type argument, and the artefact reaches the
            // provider as its ToString result.
            return await Client.Provider.GetAsync<T>(Client.AuthenticationProvider, Identifier, Artefact.ToString(), QueryOptions, cancellationToken);
        }
    }
}
