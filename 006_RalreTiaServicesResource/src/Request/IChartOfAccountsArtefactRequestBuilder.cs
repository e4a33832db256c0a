using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IChartOfAccountsArtefactRequestBuilder: builds requests for the artefacts of one ChartOfAccounts.
	/// </summary>
	public interface IChartOfAccountsArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
