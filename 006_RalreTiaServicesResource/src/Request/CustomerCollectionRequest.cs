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
    /// The type CustomerCollectionRequest.
    /// </summary>
    public partial class CustomerCollectionRequest : QueryableEntityCollectionRequest<Customer>, ICustomerCollectionRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerCollectionRequest"/> class.
        /// </summary>
        public CustomerCollectionRequest(IEntityClient client, QueryOptions options)
            : base(client, options) { }

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="filterExpression">The expression.</param>
        /// <returns>The request object to send.</returns>
        public new ICustomerCollectionRequest Filter(Expression<Func<Customer, bool>> filterExpression)
        {
            // Hiding with new works only through a CustomerCollectionRequest or
            // ICustomerCollectionRequest reference. The as cast turns a base result of another
            // type into null rather than an exception.
            return base.Filter(filterExpression) as ICustomerCollectionRequest;
        }
        
        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="orderByExpression">The expression.</param>
        /// <param name="direction">The direction od the order by operation</param>
        /// <returns>The request object to send.</returns>
        public new ICustomerCollectionRequest OrderBy(Expression<Func<Customer, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Ascending)
        {
            // Only this request defaults the direction to ascending; the contact, cost and
            // division requests require it.
            return base.OrderBy(orderByExpression, direction) as ICustomerCollectionRequest;
        }

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="selectExpression">The select expression.</param>
        /// <returns>The request object to send.</returns>
        public new ICustomerCollectionRequest Select(Expression<Func<Customer, Customer>> selectExpression)
        {
            return base.Select(selectExpression) as ICustomerCollectionRequest;
        }

        /// <summary>
        /// Adds the specified field to the select query string.
        /// </summary>
        /// <param name="field">The array of fields.</param>
        /// <returns>The request object to send.</returns>
        public new ICustomerCollectionRequest Select(params string[] field)
        {
            // A lone string argument resolves to Select(string), not to this params overload;
            // arrays and multiple strings come here.
            return base.Select(field) as ICustomerCollectionRequest;
        }

        /// <summary>
        /// Adds the specified list of strings to the select query string.
        /// </summary>
        /// <param name="fields">The list of fields to return.</param>
        /// <returns>The request object to send.</returns>
        public new ICustomerCollectionRequest Select(IEnumerable<string> fields)
        {
            // A List of strings binds here, not to the params overload, since it is not a string
            // array.
            return base.Select(fields) as ICustomerCollectionRequest;
        }

        /// <summary>
        /// Adds the specified string fields to the select query string.
        /// </summary>
        /// <param name="fields">The comma-delimeted string of fields to return.</param>
        /// <returns>The request object to send.</returns>
        public new ICustomerCollectionRequest Select(string fields)
        {
            return base.Select(fields) as ICustomerCollectionRequest;
        }
        
        /// <summary>
        /// Skips the specified value in the request.
        /// </summary>
        /// <param name="value">The value of the number of results to skip.</param>
        /// <returns>The request object to send.</returns>
        public new ICustomerCollectionRequest Skip(int value)
        {
            return base.Skip(value) as ICustomerCollectionRequest;
        }

        /// <summary>
        /// Takes the specified value in the request.
        /// </summary>
        /// <param name="value">The value of the number of results to take.</param>
        /// <returns>The request object to send.</returns>
        public new ICustomerCollectionRequest Take(int value)
        {
            // The count goes to the base as is; zero or negative values are not rejected here.
            return base.Take(value) as ICustomerCollectionRequest;
        }
        
        /// <summary>
        /// Gets the collection page.
        /// </summary>
        /// <returns>The collection page.</returns>
        public new async Task<ICustomerCollectionPage> GetAsync()
        {
            // Await binds before as, so the cast is on the page itself; a page that is not an
            // ICustomerCollectionPage comes back null.
            return await base.GetAsync() as ICustomerCollectionPage;
        }

        /// <summary>
        /// Gets the collection page.
        /// </summary>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> for the request.</param>
        /// <returns>The collection page.</returns>
        public new async Task<ICustomerCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            return await base.GetAsync(cancellationToken) as ICustomerCollectionPage;
        }

        /// <summary>
        /// Enumerates and processes the expected entites by passing through the provided <see cref="EntityResultCallback{RalreTia.Services.Resource.Model.Customer}"/>.
        /// </summary>
        /// <param name="results">The list of results.</param>
        /// <returns>An object containing the results of the expected entity.</returns>
        protected override ICollectionPage<Customer> CreatePage(IEnumerable<Customer> results)
        {
            // ToList enumerates once and gives the page its own list; a null sequence throws
            // ArgumentNullException.
            return new CustomerCollectionPage(results.ToList());
        }
    }
}
