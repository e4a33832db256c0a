/*
 * Sends a notification body. notificationAction defaults to "launch BraviNor" when the caller
 * omits it.
 */
using BraviNor.UI.Core.ViewModels;
using Xamarin.Forms;

namespace BraviNor.UI.Core.Interfaces
{
    public interface INotificationHandler
    {
        void SendNotification(string notificationBody, string notificationAction = "launch BraviNor");
    }
}
