/*
 * Builds requests for Project artefacts for one identifier and client. The indexer and
 * Request(options) each return a new Project-typed request object that carries this builder's
 * Identifier and Client. The parameterless interface Request is handled by the base class.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Request;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
	public class ProjectArtefactRequestBuilder : BaseArtefactRequestBuilder,
		  IProjectArtefactRequestBuilder
	{
		public ProjectArtefactRequestBuilder(
			string identifer,
			IArtefactClient client
		)
			: base(identifer, client)
		{
		}

		/// <summary>
		/// Every read returns a new builder bound to the given artefact.
		/// </summary>
		public IArtefactRequestBuilder this[RalreTia.Services.Resource.Core.Model.Artefact artefact]
		{
			get
			{
				return new ArtefactRequestBuilder<Project>(
						  this.Identifier,
						  artefact,
						  this.Client);
			}
		}

		public override IArtefactCollectionRequest Request(QueryOptions options)
		{
			return new ArtefactCollectionRequest<Project>(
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
