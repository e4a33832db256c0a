/*
 * Single-entity Communication request whose four Select overloads delegate to the base and cast
 * the result to ICommunicationRequest, so selections chain on the typed interface.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    public class CommunicationRequest : QueryableEntityRequest<Communication>, ICommunicationRequest
    {
        public CommunicationRequest(string identifier, IEntityClient client, QueryOptions options) : base(identifier, client, options)
        {
        }

        public new ICommunicationRequest Select(Expression<Func<Communication, Communication>> selectExpression)
        {
            return base.Select(selectExpression) as ICommunicationRequest;
        }

        /// <summary>
        /// Overload choice: Select("a") binds to Select(string) because a string is not a string[],
        /// while Select("a", "b") expands into this params form.
        /// </summary>
        public new ICommunicationRequest Select(params string[] field)
        {
            return base.Select(field) as ICommunicationRequest;
        }

        public new ICommunicationRequest Select(string fields)
        {
            return base.Select(fields) as ICommunicationRequest;
        }

        /// <summary>
        /// Like the other overloads, the as cast returns null if the base result does not implement
        /// ICommunicationRequest.
        /// </summary>
        public new ICommunicationRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as ICommunicationRequest;
        }
    }
}
