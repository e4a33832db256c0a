/*
 * Pairs a sync state with a batch of resources of one type. The sync state is required on every
 * path. Resources must be non-null when built through the public or JSON constructor, and
 * CreateEmptyResourceSet is the only way to leave them null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BraviNor.Model.Resource
{
    public class ResourceSet<TResource> where TResource : ResourceBase
    {
        [JsonProperty("syncState")]
        public ResourceSyncState SyncState { get; private set; }
        
        [JsonProperty("resources")]
        public IEnumerable<TResource> Resources { get; private set; }

        [JsonConstructor]
        public ResourceSet(ResourceSyncState syncState, IEnumerable<TResource> resources)
            : this(syncState)
        {
            Resources = resources
                    ?? throw new ArgumentNullException(nameof(resources));
        }
        private ResourceSet(ResourceSyncState syncState)
        {
            SyncState = syncState ?? throw new ArgumentNullException(nameof(syncState));
        }
        public static ResourceSet<TResource> CreateEmptyResourceSet(ResourceSyncState syncState) => new ResourceSet<TResource>(syncState);
        /// <summary>
        /// True only for sets made by CreateEmptyResourceSet, whose Resources stays null; a set
        /// built with an empty collection is not empty here.
        /// </summary>
        public bool IsEmpty => Resources == null;
    }
}
