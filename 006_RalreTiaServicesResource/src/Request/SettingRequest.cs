using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type SettingRequest.
    /// </summary>
    public class SettingRequest : QueryableEntityRequest<Setting>, ISettingRequest
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="SettingRequest"/> class.
        /// </summary>
        /// <param name="identifier"> Identifier for the request.</param>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        /// <param name="options">Define pagination, query and sorting options.</param>
        public SettingRequest(string identifier, IEntityClient client, QueryOptions options)
          : base(identifier, client, options)
        {
        }

        /// <summary>
        /// Sets the Select value for the request.
        /// </summary>
        /// <param name="selectExpression">A selector expression.</param>
        /// <returns>The request.</returns>
        public new ISettingRequest Select(Expression<Func<Setting, Setting>> selectExpression)
        {
            // The base Select result is cast with "as", so it comes back null if the base returns
            // something other than an ISettingRequest. This hiding overload exists so that fluent
            // calls keep the Setting-specific type.
            return base.Select(selectExpression) as ISettingRequest;
        }

        /// <summary>
        /// Sets the Select value for the request.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns>The request.</returns>
        public new ISettingRequest Select(params string[] field)
        {
            // A params array gathers any number of field names, including none.
            return base.Select(field) as ISettingRequest;
        }

        /// <summary>
        /// Sets the Select value for the request.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <returns>The request.</returns>
        public new ISettingRequest Select(string fields)
        {
            // The whole string goes to the base unchanged, with no splitting done here.
            return base.Select(fields) as ISettingRequest;
        }

        /// <summary>
        /// Sets the Select value for the request.
        /// </summary>
        /// <param name="fields">An enumerable fields to Select.</param>
        /// <returns>The reqeust.</returns>
        public new ISettingRequest Select(IEnumerable<string> fields)
        {
            // The enumerable goes to the base as given, with no copying or de-duplication here.
            return base.Select(fields) as ISettingRequest;
        }
    }
}
