namespace BraviNor.UI.Core.Interfaces
{
    // Using the Command Pattern
    public interface IHardwareBackOverrideHandler
    {
        /// <summary>
        /// Called when on on hardware back pressed.
        /// </summary>
        /// <returns><c>true</c>, if hardware back is to be overridden from its default behaviors, <c>false</c> otherwise.</returns>
        bool OnHardwareBackPressed();
    }
}
