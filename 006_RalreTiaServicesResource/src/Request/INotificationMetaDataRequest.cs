using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface INotificationMetaDataRequest: the request for the field metadata of Notification.
	/// </summary>
	public interface INotificationMetaDataRequest : IMetaDataRequest<Model.MetaData.Notification>
	{
	}
}
