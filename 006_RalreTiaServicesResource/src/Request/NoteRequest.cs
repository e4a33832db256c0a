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
    /// The type NoteRequest.
    /// </summary>
    public class NoteRequest : QueryableEntityRequest<Note>, INoteRequest
    {
        #region Constructors

        /// <summary>
        /// Constructs a new NoteRequest.
        /// </summary>
        /// <param name="identifier">the primary key for the entity</param>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        /// <param name="options">Query and header option name value pairs for the request.</param>
        public NoteRequest(string identifier, IEntityClient client, QueryOptions options) 
            : base(identifier, client, options)
        {
        }

        #endregion

        /// <summary>
        /// Instantiates a new INoteRequest with the given Select expression.
        /// </summary>
        /// <param name="selectExpression">A projection expression for specifying which Note fields to include in the response.</param>
        /// <returns>The request object to send.</returns>
        public new INoteRequest Select(Expression<Func<Note, Note>> selectExpression)
        {
            // The cast returns null instead of throwing when the base returns something other than
            // an INoteRequest.
            return base.Select(selectExpression) as INoteRequest;
        }

        /// <summary>
        /// Instantiates a new INoteRequest with the given Select expression.
        /// </summary>
        /// <param name="field">A list of field names to include in the response.</param>
        /// <returns>The request object to send.</returns>
        public new INoteRequest Select(params string[] field)
        {
            // A call with no arguments binds here with an empty array, and the base decides how an
            // empty field list is handled.
            return base.Select(field) as INoteRequest;
        }

        /// <summary>
        /// Instantiates a new INoteRequest with the given Select expression.
        /// </summary>
        /// <param name="fields">A field name to include in the response.</param>
        /// <returns>The request object to send.</returns>
        public new INoteRequest Select(string fields)
        {
            // A single string binds to this overload in preference to the params overload.
            return base.Select(fields) as INoteRequest;
        }

        /// <summary>
        /// Instantiates a new INoteRequest with the given Select expression.
        /// </summary>
        /// <param name="fields">A field name to include in the response.</param>
        /// <returns>The request object to send.</returns>
        public new INoteRequest Select(IEnumerable<string> fields)
        {
            // A null result means the base request does not implement INoteRequest.
            return base.Select(fields) as INoteRequest;
        }
    }
}
