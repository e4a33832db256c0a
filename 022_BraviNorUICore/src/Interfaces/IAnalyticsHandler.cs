/*
 * Records an analytics event identified only by its name.
 */
namespace BraviNor.UI.Core.Interfaces
{
    public interface IAnalyticsHandler
    {
        void LogEvent(string eventName);
    }
}
