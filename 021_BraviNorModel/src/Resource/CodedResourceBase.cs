using Newtonsoft.Json;

namespace BraviNor.Model.Resource
{
    public abstract class CodedResourceBase : ResourceBase
    {
        protected CodedResourceBase()
            :  base()
        {
        }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// If <see cref="Code"/> has a value, the concatenation of this and <see cref="Description"/> trimmed of whitespace;
        /// otherwise just <see cref="Description"/>.
        /// </summary>
        [JsonIgnore]
        public string DisplayValue
        {
            // Example: Code "4000", Description "Sales" gives "4000 Sales". Code "4000" with a
            // null Description gives "4000". A blank Code returns Description unchanged, possibly
            // null.
            get
            {
                if (!string.IsNullOrWhiteSpace(this.Code))
                {
                    return $"{Code} {Description}".Trim();
                }
                else
                {
                    return Description;
                }
            }
        }
    }
}
