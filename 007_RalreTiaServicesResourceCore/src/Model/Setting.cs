/*
 * A domain, name and value triple; the DataMember attributes give lowercase wire names and leave
 * out members still at their null default.
 */
using System.Runtime.Serialization;

namespace RalreTia.Services.Resource.Core.Model
{
    public class Setting : ModelBase
    {
        [DataMember(Name = "domain", EmitDefaultValue = false)]
        public string Domain { get; set; }

        [DataMember(Name = "name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "value", EmitDefaultValue = false)]
        public string Value { get; set; }
    }
}
