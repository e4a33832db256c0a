namespace RalreTia.Services.Resource.Request
{
    #region Using Directives

    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    #endregion

    /// <summary>
    /// The type NotificationRequestBuilder.
    /// </summary>
    public class NotificationRequestBuilder : EntityRequestBuilder<INotificationRequest, INotificationArtefactRequestBuilder>, INotificationRequestBuilder
    {
        #region Constructors

        /// <summary>
        /// Constructs a new EntityRequestBuilder.
        /// </summary>
        /// <param name="identifier">The id of the Notification.</param>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        public NotificationRequestBuilder(string identifier, IEntityClient client)
            : base(identifier, client)
        {
        }

        #endregion

        /// <summary>
        /// Returns an <see cref="INotificationArtefactRequestBuilder"/> for Artefacts.
        /// </summary>
        public override INotificationArtefactRequestBuilder Artefacts => new NotificationArtefactRequestBuilder(this.Identifier, (IArtefactClient)this.Client);

        /// <summary>
        /// A method that returns a configurable IEntityRequest as an INotificationRequest.
        /// </summary>
        /// <param name="options">The list of query and header options for the request.</param>
        public override INotificationRequest Request(QueryOptions options)
        {
            // Every call builds a new request, so options passed in are used for that request
            // alone.
            return new NotificationRequest(this.Identifier, this.Client, options);
        }
    }
}
