/*
 * Reads and updates one entity of type T through the client's entity provider, passing the
 * client's authentication provider, the identifier and this request's query options on each call.
 * Each no-token overload forwards CancellationToken.None to a virtual token overload, so a
 * subclass changes behaviour by overriding only the token versions. All the Select overloads end
 * in one of two stores under QueryType.Select: a string field list or an expression.
 */
using RalreTia.Services.Resource.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// Request for one entity, named by its identifier. Each Select records the fields on this
    /// request and returns it, so calls chain.
    /// </summary>
    public class QueryableEntityRequest<T> : BaseRequest, IQueryableEntityRequest<T> where T : ModelBase, new()
    {
        public QueryableEntityRequest(string identifier, IEntityClient client, QueryOptions options) : base(client, options)
        {
            Identifier = identifier;
        }

        protected string Identifier { get; private set; }

        protected new IEntityClient Client => base.Client as IEntityClient;

        public async Task<T> GetAsync()
        {
            return await GetAsync(CancellationToken.None);
        }

        public virtual async Task<T> GetAsync(CancellationToken cancellationToken)
        {
            return await Client.Provider.GetAsync<T>(Client.AuthenticationProvider, Identifier, QueryOptions, cancellationToken);
        }

        public async Task<T> UpdateAsync(T entityToUpdate)
        {
            return await UpdateAsync(entityToUpdate, CancellationToken.None);
        }

        public virtual async Task<T> UpdateAsync(T entityToUpdate, CancellationToken cancellationToken)
        {
            // The provider works on batches: the entity is wrapped in a one-element array, and the
            // first returned entity is given back, or null when the provider returns none.
            return (await Client.Provider.UpdateAsync<T>(Client.AuthenticationProvider, new T[] { entityToUpdate }, Identifier, QueryOptions, cancellationToken)).FirstOrDefault();
        }

        public async Task DeleteAsync()
        {
            await DeleteAsync(CancellationToken.None);
        }

        /// <summary>
        /// This always throws here, so subclasses that support deletion must override it.
        /// </summary>
        public virtual Task DeleteAsync(CancellationToken cancellationToken)
        {
            // The message fills ErrorMethodNotSupported with the method name and T's simple type
            // name, for example "DeleteAsync" and "VerbRequest".
            throw new NotSupportedException(string.Format(Constants.ErrorMethodNotSupported, nameof(DeleteAsync), typeof(T).Name));
        }

        public IQueryableEntityRequest<T> Select(Expression<Func<T, T>> selectExpression)
        {
            OnAddQueryOption(QueryType.Select, selectExpression);
            return this;
        }

        public IQueryableEntityRequest<T> Select(params string[] field)
        {
            // The cast selects the IEnumerable overload; without it, this call would bind back to
            // this same params overload.
            return Select((IEnumerable<string>)field);
        }

        public IQueryableEntityRequest<T> Select(IEnumerable<string> fields)
        {
            // Fields are joined with commas and no spaces, so Select("Id", "Verb") stores
            // "Id,Verb".
            return Select(string.Join(",", fields));
        }

        /// <summary>
        /// Takes a comma separated field list.
        /// </summary>
        public IQueryableEntityRequest<T> Select(string fields)
        {
            OnAddQueryOption(QueryType.Select, fields);
            return this;
        }
    }
}
