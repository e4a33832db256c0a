namespace RalreTia.Services.Resource.Request
{
    #region Using Directives

    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    #endregion

    /// <summary>
    /// The type DivisionMetaDataRequest.
    /// </summary>
    public class DivisionMetaDataRequest : EntityMetaDataRequest<Model.MetaData.Division>, IDivisionMetaDataRequest
    {
        #region Constructors

        /// <summary>
        /// Constructs a new DivisionMetaDataRequest.
        /// </summary>
        /// <param name="client">The <see cref="IMetaDataClient"/> for handling requests.</param>
        public DivisionMetaDataRequest(IMetaDataClient client)
            : base(client)
        {
        }

        #endregion
    }
}
