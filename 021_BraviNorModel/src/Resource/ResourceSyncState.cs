/*
 * Immutable marker of when a set of resources was last updated, stored as UTC by relabelling the
 * Kind without shifting the clock reading.
 */
using System;
using Newtonsoft.Json;

namespace BraviNor.Model.Resource
{
    public sealed class ResourceSyncState : IEquatable<ResourceSyncState>
    {
        [JsonConstructor]
        public ResourceSyncState(DateTime lastUpdatedOn)
        {
            LastUpdatedOn = lastUpdatedOn.Kind == DateTimeKind.Utc
                    ? lastUpdatedOn
                    : DateTime.SpecifyKind(lastUpdatedOn, DateTimeKind.Utc);
        }
        [JsonProperty("lastUpdatedOn")]
        public DateTime LastUpdatedOn { get; private set; }

        /// <summary>
        /// Equality compares the Json.NET text of both timestamps, so two states match when their
        /// serialized strings are identical; a null other is never equal.
        /// </summary>
        public bool Equals(ResourceSyncState other) => other != null ?
            JsonConvert.SerializeObject(LastUpdatedOn) == JsonConvert.SerializeObject(other.LastUpdatedOn)
            : false;
        /// <summary>
        /// Plain DateTime comparison; the argument must not be null.
        /// </summary>
        public bool IsOlderThan(ResourceSyncState syncState) => this.LastUpdatedOn < syncState.LastUpdatedOn;

        public override int GetHashCode() => LastUpdatedOn.GetHashCode();
    }
}
