namespace RalreTia.Services.Resource.Request
{
    #region Using Directives

    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    #endregion

    /// <summary>
    /// The type NotificationMetaDataRequest.
    /// </summary>
    public class NotificationMetaDataRequest : EntityMetaDataRequest<Model.MetaData.Notification>, INotificationMetaDataRequest
    {
        #region Constructors

        /// <summary>
        /// Constructs a new NotificationMetaDataRequest.
        /// </summary>
        /// <param name="client">The <see cref="IMetaDataClient"/> for handling requests.</param>
        public NotificationMetaDataRequest(IMetaDataClient client)
            : base(client)
        {
        }

        #endregion
    }
}
