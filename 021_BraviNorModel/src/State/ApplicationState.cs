/*
 * Holds the company selection, serialized to JSON under the key selectedCompanyIdentifier.
 */
using Newtonsoft.Json;

namespace BraviNor.Model.State
{
    public class ApplicationState
    {
        [JsonProperty( "selectedCompanyIdentifier" )]
        public Model.Company.MicrosoftGroupIdentifier SelectedCompanyIdentifier { get; set; }
    }
}
