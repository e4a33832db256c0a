/*
 * Builds requests for Notification artefacts that share one identifier and client. Indexing by an
 * artefact gives a per-artefact builder, and Request(options) gives a collection request; both are
 * typed to Notification and reuse this builder's Identifier and Client. The parameterless Request
 * called through IArtefactCollectionRequestBuilder is handed to the base class.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Request;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    public class NotificationArtefactRequestBuilder : BaseArtefactRequestBuilder,
          INotificationArtefactRequestBuilder
    {
        public NotificationArtefactRequestBuilder(
            string identifer,
            IArtefactClient client
        )
            : base(identifer, client)
        {
        }

        /// <summary>
        /// A new builder is created on every read, and nothing is kept between reads.
        /// </summary>
        public IArtefactRequestBuilder this[RalreTia.Services.Resource.Core.Model.Artefact artefact]
        {
            get
            {
                return new ArtefactRequestBuilder<Notification>(
                          this.Identifier,
                          artefact,
                          this.Client);
            }
        }

        /// <summary>
        /// The options are passed to the collection request unchanged; this override only fixes the
        /// element type to Notification.
        /// </summary>
        public override IArtefactCollectionRequest Request(QueryOptions options)
        {
            return new ArtefactCollectionRequest<Notification>(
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
