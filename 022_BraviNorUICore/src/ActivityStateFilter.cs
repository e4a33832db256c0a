/*
 * Filter choices: All, plus a single Pending where ActivityState has two pending states.
 */
namespace BraviNor.UI.Core
{
    public enum ActivityStateFilter
    {
        All,
        Posted,
        Pending,
        Failed
    }
}
