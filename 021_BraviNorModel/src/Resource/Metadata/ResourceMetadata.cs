/*
 * Records the sync state of one kind of resource. The kind is an enum value that a static map ties
 * to a resource class. Instances come either from JSON through the attributed constructor or from
 * FromResource, which looks the class up in the map. IsMappedToType checks the same map in the
 * other direction, from class to this instance's value.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BraviNor.Model.Resource.Metadata
{
    public sealed class ResourceMetadata
    {
        /// <summary>
        /// Without a string converter, JSON stores these numbers, so renumbering members would
        /// misread stored metadata.
        /// </summary>
        public enum ResourceType
        {
            Account = 1,
            BankAccount = 2,
            CostCategory = 3,
            Customer = 4,
            Division = 5,
            Project = 6,
            Supplier = 7,
            TaxCode = 8,
            VerbResponse = 9
        };

        [JsonConstructor]
        public ResourceMetadata(ResourceType resource, ResourceSyncState syncState)
        {
            Resource = resource;
            // A null sync state throws, including during JSON reads through this constructor.
            SyncState = syncState ?? throw new ArgumentNullException(nameof(syncState));
        }

        /// <summary>
        /// Has one entry per enum member. A class missing from it makes FromResource throw and
        /// makes IsMappedToType return false.
        /// </summary>
        private static readonly Lazy<Dictionary<Type, ResourceType>> _resourceTypeMap = new Lazy<Dictionary<Type, ResourceType>>(() => new Dictionary<Type, ResourceType>
        {
            { typeof(Account), ResourceType.Account },
            { typeof(BankAccount), ResourceType.BankAccount },            
            { typeof(CostCategory), ResourceType.CostCategory },
            { typeof(Customer), ResourceType.Customer },
            { typeof(Division), ResourceType.Division },            
            { typeof(Project), ResourceType.Project },
            { typeof(Supplier), ResourceType.Supplier },
            { typeof(TaxCode), ResourceType.TaxCode },            
            { typeof(VerbResponse), ResourceType.VerbResponse }
        });
        
        public override string ToString()
        {
            // Prints the enum name and then the class name, for example "Supplier :
            // ResourceMetadata".
            return $"{Resource} : {GetType().Name}";
        }

        public bool IsMappedToType<TResource>() where TResource : ResourceBase, new()
        {
            // True only when the class is in the map and maps to this instance's value. For
            // example, Supplier checked against Resource = TaxCode gives false.
            return _resourceTypeMap.Value.ContainsKey(typeof(TResource)) && _resourceTypeMap.Value[typeof(TResource)] == Resource;
        }

        private static ResourceType GetResourceType<TResource>() where TResource : ResourceBase, new()
        {
            if (!_resourceTypeMap.Value.ContainsKey(typeof(TResource)))
            {
                throw new ArgumentException($"Type not supported : {typeof(TResource).Name}");
            }
            return _resourceTypeMap.Value[typeof(TResource)];
        }

        public static ResourceMetadata FromResource<TResource>(ResourceSyncState syncState) where TResource : ResourceBase, new()
        {
            return new ResourceMetadata(GetResourceType<TResource>(), syncState);
        }


        [JsonProperty("resourceType")]
        public ResourceType Resource { get; private set; }

        [JsonProperty("syncState")]
        public ResourceSyncState SyncState { get; private set; }
    }
}
