/*
 * Bundles a resource provider and an artefact provider behind three client interfaces, so request
 * builders and requests reach the provider they need through the interface they hold.
 */
using System;

namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// A client over a resource provider (entities and metadata) and an artefact provider (files).
    /// Disposing the client disposes both.
    /// </summary>
    public class BaseClient : IEntityClient, IMetaDataClient, IArtefactClient
    {
        private readonly IResourceProvider _resourceProvider;
        private readonly IArtefactProvider _artefactProvider;

        public BaseClient(IResourceProvider resourceProvider, IArtefactProvider artefactProvider)
        {
            // Both providers are required, so the explicit Provider properties and Dispose can use
            // them without null checks.
            _resourceProvider = resourceProvider ?? throw new ArgumentNullException(nameof(resourceProvider));
            _artefactProvider = artefactProvider ?? throw new ArgumentNullException(nameof(artefactProvider));
        }

        /// <summary>
        /// The constructor does not set this, so it stays null until assigned; the requests shown
        /// pass it to the providers unchanged.
        /// </summary>
        public IAuthenticationProvider AuthenticationProvider { get; set; }

        IEntityProvider IEntityClient.Provider => _resourceProvider;

        IMetaDataProvider IMetaDataClient.Provider => _resourceProvider;

        IArtefactProvider IArtefactClient.Provider => _artefactProvider;

        public void Dispose()
        {
            _resourceProvider.Dispose();
            _artefactProvider.Dispose();
        }
    }
}
