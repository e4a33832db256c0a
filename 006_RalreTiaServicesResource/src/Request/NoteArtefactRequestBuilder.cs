/*
 * Builds requests for Note artefacts under one identifier and client. The indexer yields a builder
 * for one artefact and Request(options) yields a collection request; both are typed to Note and
 * carry this builder's Identifier and Client. The parameterless Request reached through the
 * interface goes to the base class.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Request;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    public class NoteArtefactRequestBuilder : BaseArtefactRequestBuilder,
          INoteArtefactRequestBuilder
    {
        public NoteArtefactRequestBuilder(
            string identifer,
            IArtefactClient client
        )
            : base(identifer, client)
        {
        }

        /// <summary>
        /// Each get creates a new builder and nothing is cached, so two reads with the same
        /// artefact give two separate objects.
        /// </summary>
        public IArtefactRequestBuilder this[RalreTia.Services.Resource.Core.Model.Artefact artefact]
        {
            get
            {
                return new ArtefactRequestBuilder<Note>(
                          this.Identifier,
                          artefact,
                          this.Client);
            }
        }

        public override IArtefactCollectionRequest Request(QueryOptions options)
        {
            return new ArtefactCollectionRequest<Note>(
     this.Identifier,
     this.Client,
     options);
        }

        IArtefactCollectionRequest IArtefactCollectionRequestBuilder.Request()
        {
            return base.Request();
        }


    }
}
