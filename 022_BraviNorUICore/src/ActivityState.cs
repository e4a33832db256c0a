/*
 * The four states an activity can be in, from posted to failed.
 */
namespace BraviNor.UI.Core
{
    public enum ActivityState
    {
        Posted,
        PendingSent,
        PendingNotSent,
        Failed
    }
}
