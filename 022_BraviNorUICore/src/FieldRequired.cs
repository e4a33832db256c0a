/*
 * Three states for a field: required, not required, or missing.
 */
namespace BraviNor.UI.Core
{
    public enum FieldRequired
    {
        Required,
        NotRequired,
        Missing
    }
}
