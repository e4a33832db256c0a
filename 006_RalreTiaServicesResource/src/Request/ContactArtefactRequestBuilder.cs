/*
 * Specializes the generic artefact request builder for Contact. The indexer returns an
 * ArtefactRequestBuilder<Contact> for one Artefact, and Request(options) returns an
 * ArtefactCollectionRequest<Contact>, both built from this builder's Identifier and Client.
 */
namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Core.Request;
    using RalreTia.Services.Resource.Model;

    public class ContactArtefactRequestBuilder : BaseArtefactRequestBuilder, IContactArtefactRequestBuilder
    {
        public ContactArtefactRequestBuilder(string identifer, IArtefactClient client) : base(identifer, client)
        {
        }

        public new IArtefactRequestBuilder this[Core.Model.Artefact artefact] => new ArtefactRequestBuilder<Contact>(Identifier, artefact, Client);

        public override IArtefactCollectionRequest Request(Core.QueryOptions options)
        {
            return new ArtefactCollectionRequest<Contact>(Identifier, Client, options);
        }

        /// <summary>
        /// Visible only through an IArtefactCollectionRequestBuilder reference; it calls the base
        /// class's parameterless Request.
        /// </summary>
        IArtefactCollectionRequest IArtefactCollectionRequestBuilder.Request()
        {
            return base.Request();
        }
    }
}
