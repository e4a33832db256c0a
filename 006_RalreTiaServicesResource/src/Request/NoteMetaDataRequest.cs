namespace RalreTia.Services.Resource.Request
{
    #region Using Directives

    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    #endregion

    /// <summary>
    /// The type NoteMetaDataRequest.
    /// </summary>
    public class NoteMetaDataRequest : EntityMetaDataRequest<Model.MetaData.Note>, INoteMetaDataRequest
    {
        #region Constructors

        /// <summary>
        /// Constructs a new NoteMetaDataRequest.
        /// </summary>
        /// <param name="client">The <see cref="IMetaDataClient"/> for handling requests.</param>
        public NoteMetaDataRequest(IMetaDataClient client)
            : base(client)
        {
        }

        #endregion
    }
}
