using System;
using Newtonsoft.Json;

namespace RalreTia.Services.Resource.Core.Model
{
    /// <summary>
    /// Base of every entity. Two entities are equal when they are of the same type and carry the
    /// same Id; an entity without an Id equals only itself.
    /// </summary>
    public abstract class ModelBase : IEquatable<ModelBase>
    {
        public string Id { get; set; }

        public DateTime Created { get; set; }

        public DateTime LastModified { get; set; }

        public User LastModifiedBy { get; set; }

        public string Discriminator { get; set; }

        /// <summary>
        /// Extra data of the entity as JSON text.
        /// </summary>
        public string ExtensionProperties { get; set; }

        /// <summary>
        /// Id of the schema the entity is validated against.
        /// </summary>
        public string Schema { get; set; }

        public string ToJson()
        {
            return ToJson(Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }

        public string ToJson(Formatting formatting, JsonSerializerSettings settings)
        {
            return JsonConvert.SerializeObject(this, formatting, settings);
        }

        public override string ToString()
        {
            return ToJson();
        }

        public bool Equals(ModelBase other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return other != null && Id != null && GetType() == other.GetType() && string.Equals(Id, other.Id, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ModelBase);
        }

        public override int GetHashCode()
        {
            return Id == null ? base.GetHashCode() : HashCode.Combine(GetType(), Id);
        }
    }
}
