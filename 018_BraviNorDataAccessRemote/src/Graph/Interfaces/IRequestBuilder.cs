/*
 * Contract for building the Graph request that lists unified groups, limited to the named
 * properties.
 */
using Microsoft.Graph;
using System.Collections.Generic;

namespace BraviNor.DataAccess.Remote.Graph.Interfaces
{
    public interface IRequestBuilder
    {
        IGraphServiceGroupsCollectionRequest BuildGetUnifiedGroupsRequest(IGraphServiceClient client, IEnumerable<string> requiredPropertyNames);
    }
}
