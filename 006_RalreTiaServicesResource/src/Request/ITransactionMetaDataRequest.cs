using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ITransactionMetaDataRequest: the request for the field metadata of Transaction.
	/// </summary>
	public interface ITransactionMetaDataRequest : IMetaDataRequest<Model.MetaData.Transaction>
	{
	}
}
