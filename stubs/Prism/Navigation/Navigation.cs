// Stands in for Prism's navigation contracts (Prism.Navigation): INavigationService, INavigationAware,
// INavigationPageOptions, INavigationResult, NavigationMode.
using System;
using System.Threading.Tasks;

namespace Prism.Navigation
{
    /// <summary>
    /// Navigates from the page it belongs to (a view model gets its own page's service).
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// Goes to the page(s) named by <paramref name="name"/>: "Page", "Page?key=value", "NavigationPage/Page"
        /// push relative to the current page; "/A/B" or "http://host/A/B" replace the whole app's pages.
        /// </summary>
        /// <param name="useModalNavigation">True pushes modally, false into the enclosing NavigationPage when
        /// there is one; null decides by the current page.</param>
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        /// <summary>
        /// Goes back from the current page to the one below it (within its NavigationPage, else the modal page
        /// is closed); that page gets the parameters and "__NavigationMode" = Back.
        /// </summary>
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null);
    }

    /// <summary>
    /// Implemented by a page or its view model to hear about navigation. For the pages navigated to,
    /// OnNavigatingTo comes before they are shown and OnNavigatedTo after; the page left gets OnNavigatedFrom.
    /// </summary>
    public interface INavigationAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);

        void OnNavigatedTo(INavigationParameters parameters);

        void OnNavigatingTo(INavigationParameters parameters);
    }

    /// <summary>
    /// Implemented by a NavigationPage: when true, navigating to a NavigationPage of its type from inside it
    /// clears its stack and makes the new page its root instead of opening another NavigationPage.
    /// </summary>
    public interface INavigationPageOptions
    {
        bool ClearNavigationStackOnNavigation { get; }
    }

    /// <summary>
    /// Whether a navigation succeeded; a failed one carries its exception rather than throwing it.
    /// </summary>
    public interface INavigationResult
    {
        bool Success { get; }

        Exception Exception { get; }
    }

    public class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }

        public Exception Exception { get; set; }
    }

    /// <summary>
    /// The value of the "__NavigationMode" parameter each page navigated to receives.
    /// </summary>
    public enum NavigationMode
    {
        Back,
        New
    }
}
