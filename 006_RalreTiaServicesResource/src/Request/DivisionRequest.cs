namespace RalreTia.Services.Resource.Request
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    #endregion

    /// <summary>
    /// The type DivisionRequest.
    /// </summary>
    public class DivisionRequest : QueryableEntityRequest<Division>, IDivisionRequest
    {
        #region Constructors

        /// <summary>
        /// Constructs a new DivisionRequest.
        /// </summary>
        /// <param name="identifier">the primary key for the entity</param>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        /// <param name="options">Query and header option name value pairs for the request.</param>
        public DivisionRequest(string identifier, IEntityClient client, QueryOptions options) 
            : base(identifier, client, options)
        {
        }

        #endregion

        /// <summary>
        /// Instantiates a new IDivisionRequest with the given Select expression.
        /// </summary>
        /// <param name="selectExpression">A projection expression for specifying which Division fields to include in the response.</param>
        /// <returns>The request object to send.</returns>
        public new IDivisionRequest Select(Expression<Func<Division, Division>> selectExpression)
        {
            // The base Select is expected to return this same request, so the cast succeeds; if
            // the base ever returns a different request type, "as" yields null here instead of
            // throwing.
            return base.Select(selectExpression) as IDivisionRequest;
        }

        /// <summary>
        /// Instantiates a new IDivisionRequest with the given Select expression.
        /// </summary>
        /// <param name="field">A list of field names to include in the response.</param>
        /// <returns>The request object to send.</returns>
        public new IDivisionRequest Select(params string[] field)
        {
            // A call with no arguments binds here with an empty array, so what gets selected
            // depends on how the base treats an empty field list.
            return base.Select(field) as IDivisionRequest;
        }

        /// <summary>
        /// Instantiates a new IDivisionRequest with the given Select expression.
        /// </summary>
        /// <param name="fields">A field name to include in the response.</param>
        /// <returns>The request object to send.</returns>
        public new IDivisionRequest Select(string fields)
        {
            // A single string argument binds to this overload rather than the params one, and it
            // is passed to the base unchanged.
            return base.Select(fields) as IDivisionRequest;
        }

        /// <summary>
        /// Instantiates a new IDivisionRequest with the given Select expression.
        /// </summary>
        /// <param name="fields">A field name to include in the response.</param>
        /// <returns>The request object to send.</returns>
        public new IDivisionRequest Select(IEnumerable<string> fields)
        {
            // Any sequence of names is accepted; a null result means the base returned a request
            // that does not implement IDivisionRequest.
            return base.Select(fields) as IDivisionRequest;
        }
    }
}
