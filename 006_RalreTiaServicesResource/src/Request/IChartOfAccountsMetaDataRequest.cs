using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface IChartOfAccountsMetaDataRequest: the request for the field metadata of ChartOfAccounts.
	/// </summary>
	public interface IChartOfAccountsMetaDataRequest : IMetaDataRequest<Model.MetaData.ChartOfAccounts>
	{
	}
}
