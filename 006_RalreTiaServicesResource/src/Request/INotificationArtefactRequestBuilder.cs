using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	/// <summary>
	/// The interface INotificationArtefactRequestBuilder: builds requests for the artefacts of one Notification.
	/// </summary>
	public interface INotificationArtefactRequestBuilder : IArtefactCollectionRequestBuilder
	{
	}
}
