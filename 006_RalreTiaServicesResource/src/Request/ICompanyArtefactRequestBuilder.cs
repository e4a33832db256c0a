using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ICompanyArtefactRequestBuilder: builds requests for the artefacts of one Company.
	/// </summary>
	public interface ICompanyArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
