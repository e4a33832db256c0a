using BraviNor.UI.Core.ViewModels;

namespace BraviNor.UI.Core.Interfaces
{
    /// <summary>
    /// CurrentState is a ViewModelBase instance, of the same type as the argument to
    /// RegisterCurrentState.
    /// </summary>
    public interface INavigationStateService
    {
        /// <summary>
        /// Registers the current state.
        /// </summary>
        /// <param name="currentState">Current state.</param>
        void RegisterCurrentState(ViewModelBase currentState);

        /// <summary>
        /// The name of the ViewModel to use when resuming the application
        /// </summary>
        ViewModelBase CurrentState { get; }

        /// <summary>
        /// Saves the application state that you are using this interface implementation in
        /// </summary>
        void SuspendApplication();
    }
}
