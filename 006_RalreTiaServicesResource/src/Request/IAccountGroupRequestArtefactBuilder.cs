using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IAccountGroupRequestArtefactBuilder: builds requests for the artefacts of one AccountGroup.
	/// </summary>
	public interface IAccountGroupRequestArtefactBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
