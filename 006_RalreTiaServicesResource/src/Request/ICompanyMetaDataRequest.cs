using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface ICompanyMetaDataRequest: the request for the field metadata of Company.
	/// </summary>
	public interface ICompanyMetaDataRequest : IMetaDataRequest<Model.MetaData.Company>
	{
	}
}
