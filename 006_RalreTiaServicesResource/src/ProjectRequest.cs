using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalreTia.Services.Resource
{
    /// <summary>
    ///     The type ProjectRequest.
    /// </summary>
    public class ProjectRequest : QueryableEntityRequest<Project>, Request.IProjectRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectRequest" /> class.
        /// </summary>
        /// <param name="identifier">The entity identifier.</param>
        /// <param name="client">The Service client.</param> 
        /// <param name="options">Query options to apply to the request.</param>
        public ProjectRequest
        (
            string identifier,
            IEntityClient client,
            QueryOptions options
        )
            : base(identifier, client, options)
        {
        }

        /// <summary>
        ///     Add a list of fields by constructing an expression  e.g. `x =&gt; new { x.Id, x.Name }`
        /// </summary>
        /// <param name="selectExpression">
        ///     Select expression containing EntityId and any other fields that should be uploaded.
        ///     Max of 10 fields.
        /// </param>
        /// <returns>The next request.</returns>
        public new Request.IProjectRequest Select
            (Expression<System.Func<Project, Project>> selectExpression)
        {
            // The base Select returns the base request type; the as-cast restores the project
            // interface for chaining, and yields null if the base returns an object that does not
            // implement it.
            return base.Select(selectExpression) as Request.IProjectRequest;
        }

        /// <summary>
        /// Add an array of fields.
        /// </summary>
        /// <param name="fields">Field names.</param>
        /// <returns>The next request.</returns>
        public new Request.IProjectRequest Select(params string[] fields)
        {
            // The params overload accepts individual names or an array; the result is cast back so
            // later calls keep the project-specific interface.
            return base.Select(fields) as Request.IProjectRequest;
        }

        /// <summary>
        /// Add a comma separated list of fields.
        /// </summary>
        /// <param name="fields">Field names.</param>
        /// <returns>The next request.</returns>
        public new Request.IProjectRequest Select(string fields)
        {
            // The single string overload is chosen over the params one when exactly one string is
            // passed, so a comma separated list arrives here whole.
            return base.Select(fields) as Request.IProjectRequest;
        }

        /// <summary>
        /// Add an iterable list of fields.
        /// </summary>
        /// <param name="fields">Field names.</param>
        /// <returns>The next request.</returns>
        public new Request.IProjectRequest Select(IEnumerable<string> fields)
        {
            // Any sequence of names is handed to the base unchanged; the cast keeps the fluent
            // chain typed as IProjectRequest.
            return base.Select(fields) as Request.IProjectRequest;
        }
    }
}
