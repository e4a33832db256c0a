using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type ContactCollectionRequest.
    /// </summary>
    public partial class ContactCollectionRequest : QueryableEntityCollectionRequest<Contact>, IContactCollectionRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContactCollectionRequest"/> class.
        /// </summary>
        public ContactCollectionRequest(IEntityClient client, QueryOptions options)
            : base(client, options) { }

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="filterExpression">The expression.</param>
        /// <returns>The request object to send.</returns>
        public new IContactCollectionRequest Filter(Expression<Func<Contact, bool>> filterExpression)
        {
            // Hiding with new only applies through a ContactCollectionRequest or
            // IContactCollectionRequest reference; a base-typed reference calls the base Filter.
            // The as cast gives null, not an exception, if the base returns something that is not
            // this interface.
            return base.Filter(filterExpression) as IContactCollectionRequest;
        }
        
        /// <summary>
        /// Gets the collection page.
        /// </summary>
        /// <returns>The collection page.</returns>
        public new async Task<IContactCollectionPage> GetAsync()
        {
            // Await binds tighter than as, so the cast applies to the finished page, not the task.
            // A page that is not an IContactCollectionPage comes back as null.
            return await base.GetAsync() as IContactCollectionPage;
        }

        /// <summary>
        /// Gets the collection page.
        /// </summary>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> for the request.</param>
        /// <returns>The collection page.</returns>
        public new async Task<IContactCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            // The token goes straight to the base request, which decides how cancellation behaves.
            return await base.GetAsync(cancellationToken) as IContactCollectionPage;
        }

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="orderByExpression">The expression.</param>
        /// <param name="direction">The direction od the order by operation</param>
        /// <returns>The request object to send.</returns>
        public new IContactCollectionRequest OrderBy(Expression<Func<Contact, object>> orderByExpression, OrderByDirection direction)
        {
            // No default direction here, unlike the customer request, so callers must always pass
            // one.
            return base.OrderBy(orderByExpression, direction) as IContactCollectionRequest;
        }

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="selectExpression">The select expression.</param>
        /// <returns>The request object to send.</returns>
        public new IContactCollectionRequest Select(Expression<Func<Contact, Contact>> selectExpression)
        {
            return base.Select(selectExpression) as IContactCollectionRequest;
        }

        /// <summary>
        /// Adds the specified field to the select query string.
        /// </summary>
        /// <param name="field">The array of fields.</param>
        /// <returns>The request object to send.</returns>
        public new IContactCollectionRequest Select(params string[] field)
        {
            // A single string argument binds to Select(string) below, not to this params overload;
            // an array or two or more strings land here.
            return base.Select(field) as IContactCollectionRequest;
        }

        /// <summary>
        /// Adds the specified list of strings to the select query string.
        /// </summary>
        /// <param name="fields">The list of fields to return.</param>
        /// <returns>The request object to send.</returns>
        public new IContactCollectionRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as IContactCollectionRequest;
        }

        /// <summary>
        /// Adds the specified string fields to the select query string.
        /// </summary>
        /// <param name="fields">The comma-delimeted string of fields to return.</param>
        /// <returns>The request object to send.</returns>
        public new IContactCollectionRequest Select(string fields)
        {
            return base.Select(fields) as IContactCollectionRequest;
        }
        
        /// <summary>
        /// Skips the specified value in the request.
        /// </summary>
        /// <param name="value">The value of the number of results to skip.</param>
        /// <returns>The request object to send.</returns>
        public new IContactCollectionRequest Skip(int value)
        {
            // The value is passed through unchecked; negative or zero values are handled by the
            // base.
            return base.Skip(value) as IContactCollectionRequest;
        }

        /// <summary>
        /// Takes the specified value in the request.
        /// </summary>
        /// <param name="value">The value of the number of results to take.</param>
        /// <returns>The request object to send.</returns>
        public new IContactCollectionRequest Take(int value)
        {
            return base.Take(value) as IContactCollectionRequest;
        }

        /// <summary>
        /// Enumerates and processes the expected entites by passing through the provided <see cref="EntityResultCallback{RalreTia.Services.Resource.Model.Contact}"/>.
        /// </summary>
        /// <param name="results">The list of results.</param>
        /// <returns>An object containing the results of the expected entity.</returns>
        protected override ICollectionPage<Contact> CreatePage(IEnumerable<Contact> results)
        {
            // ToList enumerates the results once, so a lazy sequence is evaluated here and the
            // page holds its own list. A null sequence throws ArgumentNullException.
            return new ContactCollectionPage(results.ToList());
        }
    }
}
