/*
 * Builds a Microsoft Graph request for unified groups. It checks the client and the property list,
 * joins the property names into a select clause, filters on groupTypes containing Unified, and
 * sets Top to 300.
 */
using Microsoft.Graph;
using BraviNor.DataAccess.Remote.Constants;
using BraviNor.DataAccess.Remote.Graph.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviNor.DataAccess.Remote.Graph
{
    public class RequestBuilder : IRequestBuilder
    {
        public IGraphServiceGroupsCollectionRequest BuildGetUnifiedGroupsRequest(IGraphServiceClient client, IEnumerable<string> requiredPropertyNames)
        {
            if (client == null)
            {
                throw new ArgumentNullException("GraphServiceClient");
            }
            if (requiredPropertyNames == null || requiredPropertyNames.Count() < 1)
            {
                throw new ArgumentException("Expected at least one property name", "requiredPropertyNames");
            }

            // For example, the names id and displayName become "id,displayName".
            var selectPropertyNames = string.Join(",", requiredPropertyNames);

            // Only the request object is built here, and nothing is sent until the caller executes
            // it.
            return client.Groups
                                .Request()
                                .Filter("groupTypes/any(c:c eq 'Unified')")
                                .Select(selectPropertyNames)
                                .Top(Constants.Graph.Group.MaxSupportedGroupCount);
        }
    }
}
