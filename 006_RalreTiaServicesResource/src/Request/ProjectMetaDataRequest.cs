namespace RalreTia.Services.Resource.Request
{
    #region Using Directives

    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    #endregion

    /// <summary>
    /// The type ProjectMetaDataRequest.
    /// </summary>
    public class ProjectMetaDataRequest : EntityMetaDataRequest<Model.MetaData.Project>, IProjectMetaDataRequest
    {
        #region Constructors

        /// <summary>
        /// Constructs a new ProjectMetaDataRequest.
        /// </summary>
        /// <param name="client">The <see cref="IMetaDataClient"/> for handling requests.</param>
        public ProjectMetaDataRequest(IMetaDataClient client)
            : base(client)
        {
        }

        #endregion
    }
}
