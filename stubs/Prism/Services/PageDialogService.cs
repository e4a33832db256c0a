// Stands in for Prism.Forms' page dialog service (Prism.Services): alerts shown by the current page.
using System;
using System.Threading.Tasks;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Services
{
    /// <summary>
    /// Shows alerts from view models, through the DisplayAlert of the page the user sees.
    /// </summary>
    public interface IPageDialogService
    {
        /// <summary>An alert with one button; completes when it is dismissed.</summary>
        Task DisplayAlertAsync(string title, string message, string cancelButton);

        /// <summary>An alert with two buttons; true when the accept button was chosen.</summary>
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    /// <inheritdoc />
    public class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton) =>
            CurrentPage().DisplayAlert(title, message, cancelButton);

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton) =>
            CurrentPage().DisplayAlert(title, message, acceptButton, cancelButton);

        private static Page CurrentPage() =>
            PageNavigationService.GetCurrentPage() ?? throw new InvalidOperationException("No page is shown to display an alert.");
    }
}
