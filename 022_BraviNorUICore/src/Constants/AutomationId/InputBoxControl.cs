/*
 * Holds one automation identifier string whose value equals its own field name.
 */
namespace BraviNor.UI.Core.Constants.AutomationId
{
    public static class InputBoxControl
    {
        public static string LabelDisplayName = nameof(LabelDisplayName);                
    }
}
