using Prism.Events;

namespace BraviNor.UI.Core.Extensions
{
    /// <summary>
    /// Published when stored data has changed, so the pages that list it read it again.
    /// </summary>
    public class DataRefreshEvent : PubSubEvent<object>
    {
    }
}
