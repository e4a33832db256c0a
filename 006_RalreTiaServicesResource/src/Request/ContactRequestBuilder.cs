/*
 * Builder for a single contact, keyed by the identifier it was created with, that makes either a
 * query request with options or a builder for that contact's artefacts.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    public class ContactRequestBuilder : EntityRequestBuilder<IContactRequest, IContactArtefactRequestBuilder>, IContactRequestBuilder
    {
        public ContactRequestBuilder(string identifier, IEntityClient client) : base(identifier, client)
        {
        }

        public override IContactArtefactRequestBuilder Artefacts
        {
            get
            {
                // The explicit cast throws InvalidCastException if the client does not also
                // implement IArtefactClient.
                return new ContactArtefactRequestBuilder(this.Identifier, (IArtefactClient)this.Client);
            }
        }

        public override IContactRequest Request(QueryOptions options)
        {
            return new ContactRequest(this.Identifier, this.Client, options);
        }
    }
}
