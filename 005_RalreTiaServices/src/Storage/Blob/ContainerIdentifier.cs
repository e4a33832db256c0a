using Newtonsoft.Json.Linq;

namespace RalreTia.Services.Storage.Blob
{
    /// <summary>
    /// Contains information about a blob and the container path
    /// </summary>
    public class ContainerIdentifier
    {
        #region Properties

            /// <summary>
            /// Name of the container itself (not the container path)
            /// </summary>
            public string ContainerName
            {
                get;
                set;
            }

        #endregion

        #region Constructors

            /// <summary>
            /// The name is stored as given, with no check for null or format.
            /// </summary>
            public ContainerIdentifier(string containerName)
            {
                ContainerName = containerName;
            }

        #endregion
    }
}
