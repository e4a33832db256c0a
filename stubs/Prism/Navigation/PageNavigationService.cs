// Stands in for Prism.Forms' page navigation (Prism.Navigation): builds and shows Xamarin.Forms pages for
// navigation URIs, wires each page to its view model and tells both about the navigation.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    /// <summary>
    /// Navigation from one page (<see cref="Page"/>); the application's own service has no page and navigates
    /// from the page on top. Relative names push: into the NavigationPage around the current page, as the
    /// Detail of a current MasterDetailPage, or modally when the current page has no NavigationPage (or
    /// useModalNavigation is true). Absolute names ("/A/B", "http://host/A/B") close every modal page and make
    /// the built pages the application's MainPage. Within a name, a MasterDetailPage takes the rest as its
    /// Detail and a NavigationPage the following pages as its stack. Every page built gets the parameters
    /// plus its own segment's query string and "__NavigationMode".
    /// </summary>
    public class PageNavigationService : INavigationService
    {
        private const string NavigationModeKey = "__NavigationMode";

        private readonly IContainerProvider _container;

        public PageNavigationService(IContainerProvider container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        /// <summary>
        /// The page navigated from; null for the application's service.
        /// </summary>
        public Page Page { get; set; }

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            try
            {
                var segments = Parse(name, out var absolute);
                var from = Page ?? GetCurrentPage();
                if (absolute || from == null)
                    await ReplaceMainPageAsync(from, segments, parameters, animated);
                else
                    await PushAsync(from, segments, parameters, useModalNavigation, animated);
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return Failed($"Navigation to '{name}' failed", ex);
            }
        }

        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null)
        {
            try
            {
                var from = Page ?? GetCurrentPage();
                var modalStack = Application.Current.MainPage?.Navigation.ModalStack;
                if (from?.Parent is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count > 1)
                    await navigationPage.PopAsync(true);
                else if (modalStack != null && modalStack.Contains(Root(from)))
                    await Application.Current.MainPage.Navigation.PopModalAsync(true);
                else
                    return Failed("Going back failed", new InvalidOperationException("There is no page to go back to."));

                var backParameters = SegmentParameters(null, parameters, NavigationMode.Back);
                var to = GetCurrentPage();
                Notify(to, aware => aware.OnNavigatingTo(backParameters));
                Notify(from, aware => aware.OnNavigatedFrom(backParameters));
                Notify(to, aware => aware.OnNavigatedTo(backParameters));
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return Failed("Going back failed", ex);
            }
        }

        /// <summary>
        /// The page the user sees: the innermost page of the top modal page, or of the MainPage.
        /// </summary>
        public static Page GetCurrentPage()
        {
            var mainPage = Application.Current?.MainPage;
            return mainPage == null ? null : Innermost(mainPage.Navigation.ModalStack.LastOrDefault() ?? mainPage);
        }

        private static Page Innermost(Page page) =>
            page is NavigationPage navigationPage && navigationPage.CurrentPage != null ? Innermost(navigationPage.CurrentPage)
            : page is MasterDetailPage masterDetailPage && masterDetailPage.Detail != null ? Innermost(masterDetailPage.Detail)
            : page;

        private static Page Root(Page page) => page?.Parent is Page parent ? Root(parent) : page;

        private static bool IsContainer(Type pageType) =>
            typeof(NavigationPage).IsAssignableFrom(pageType) || typeof(MasterDetailPage).IsAssignableFrom(pageType);

        private async Task ReplaceMainPageAsync(Page from, Queue<string> segments, INavigationParameters parameters, bool animated)
        {
            var built = new List<(Page Page, INavigationParameters Parameters)>();
            var root = await BuildAsync(segments, parameters, built);

            var application = Application.Current ?? throw new InvalidOperationException("There is no application to show pages in.");
            while (application.MainPage != null && application.MainPage.Navigation.ModalStack.Count > 0)
                await application.MainPage.Navigation.PopModalAsync(false);
            application.MainPage = root;

            await ShownAsync(from, built, segments, parameters, animated);
        }

        private async Task PushAsync(Page from, Queue<string> segments, INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            var built = new List<(Page Page, INavigationParameters Parameters)>();
            var navigationPage = from.Parent as NavigationPage;

            if (useModalNavigation != true && navigationPage is INavigationPageOptions options && options.ClearNavigationStackOnNavigation
                && PageType(segments.Peek()) == navigationPage.GetType())
            {
                // The NavigationPage around the current page is reused: the new pages replace its stack.
                segments.Dequeue();
                var previous = navigationPage.Navigation.NavigationStack.ToList();
                while (segments.Count > 0 && !IsContainer(PageType(segments.Peek())))
                    await navigationPage.PushAsync(await BuildAsync(segments, parameters, built), animated);
                if (built.Count > 0)
                    previous.ForEach(navigationPage.Navigation.RemovePage);
            }
            else
            {
                var page = await BuildAsync(segments, parameters, built);
                if (from is MasterDetailPage masterDetailPage && useModalNavigation != true)
                {
                    masterDetailPage.Detail = page;
                    masterDetailPage.IsPresented = false;
                }
                else if (navigationPage != null && useModalNavigation != true && !IsContainer(page.GetType()))
                    await navigationPage.PushAsync(page, animated);
                else
                    await Application.Current.MainPage.Navigation.PushModalAsync(page, animated);
            }

            await ShownAsync(from, built, segments, parameters, animated);
        }

        /// <summary>
        /// After the built pages are shown: OnNavigatedFrom for the page left, OnNavigatedTo for each built page
        /// (outermost first), then the segments still left are pushed from the innermost.
        /// </summary>
        private async Task ShownAsync(Page from, List<(Page Page, INavigationParameters Parameters)> built, Queue<string> rest, INavigationParameters parameters, bool animated)
        {
            if (built.Count == 0)
                return;

            Notify(from, aware => aware.OnNavigatedFrom(built[0].Parameters));
            foreach (var (page, pageParameters) in built)
                Notify(page, aware => aware.OnNavigatedTo(pageParameters));

            if (rest.Count > 0)
                await PushAsync(built.Last().Page, rest, parameters, null, animated);
        }

        /// <summary>
        /// Builds the page of the next segment; a MasterDetailPage gets the following ones as its Detail, a
        /// NavigationPage the following non-container pages as its stack.
        /// </summary>
        private async Task<Page> BuildAsync(Queue<string> segments, INavigationParameters parameters, List<(Page Page, INavigationParameters Parameters)> built)
        {
            var page = CreatePage(segments.Dequeue(), parameters, built);
            if (page is MasterDetailPage masterDetailPage && segments.Count > 0)
                masterDetailPage.Detail = await BuildAsync(segments, parameters, built);
            else if (page is NavigationPage navigationPage)
                while (segments.Count > 0 && !IsContainer(PageType(segments.Peek())))
                    await navigationPage.PushAsync(await BuildAsync(segments, parameters, built), false);
            return page;
        }

        /// <summary>
        /// Creates the registered page and its view model (from the container, with a navigation service of the
        /// page's own) and calls OnNavigatingTo on both.
        /// </summary>
        private Page CreatePage(string segment, INavigationParameters parameters, List<(Page Page, INavigationParameters Parameters)> built)
        {
            var pageType = PageType(segment);
            var navigationService = new PageNavigationService(_container);
            var page = pageType.GetConstructor(Type.EmptyTypes) is ConstructorInfo constructor
                ? (Page)Create(constructor)
                : (Page)_container.Resolve(pageType, (typeof(INavigationService), navigationService));
            navigationService.Page = page;

            var viewModelType = ViewModelLocationProvider.GetViewModelType(pageType);
            if (viewModelType != null)
                page.BindingContext = _container.Resolve(viewModelType, (typeof(INavigationService), navigationService));

            var pageParameters = SegmentParameters(segment, parameters, NavigationMode.New);
            Notify(page, aware => aware.OnNavigatingTo(pageParameters));
            built.Add((page, pageParameters));
            return page;
        }

        /// <summary>
        /// Runs a page's parameterless constructor (the container would take the longest one, such as
        /// NavigationPage(Page root)), throwing what the constructor throws.
        /// </summary>
        private static object Create(ConstructorInfo constructor)
        {
            try
            {
                return constructor.Invoke(null);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        private static Type PageType(string segment)
        {
            var name = Uri.UnescapeDataString(segment.Split('?')[0]);
            return PageNavigationRegistry.GetPageType(name)
                ?? throw new InvalidOperationException($"No page is registered for navigation as '{name}'.");
        }

        private static Queue<string> Parse(string name, out bool absolute)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException(nameof(name));

            var scheme = name.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
            {
                var path = name.IndexOf('/', scheme + 3);
                name = path < 0 ? "/" : name.Substring(path);
            }

            absolute = name.StartsWith("/");
            var segments = new Queue<string>(name.Split('/', StringSplitOptions.RemoveEmptyEntries));
            return segments.Count > 0 ? segments : throw new ArgumentException($"'{name}' names no page.", nameof(name));
        }

        /// <summary>
        /// The segment's query string values, then the given parameters, then "__NavigationMode".
        /// </summary>
        private static INavigationParameters SegmentParameters(string segment, INavigationParameters parameters, NavigationMode mode)
        {
            var query = segment != null && segment.Contains('?') ? segment.Substring(segment.IndexOf('?')) : null;
            var result = new NavigationParameters(query);
            foreach (var entry in parameters ?? Enumerable.Empty<KeyValuePair<string, object>>())
                if (entry.Key != NavigationModeKey)
                    result.Add(entry.Key, entry.Value);
            result.Add(NavigationModeKey, mode);
            return result;
        }

        /// <summary>
        /// Calls the page, and its view model, when they implement <see cref="INavigationAware"/>.
        /// </summary>
        private static void Notify(Page page, Action<INavigationAware> call)
        {
            if (page is INavigationAware pageAware)
                call(pageAware);
            // A BindingContext inherited from the parent page is the parent's view model, not this page's.
            if (page?.BindingContext is INavigationAware viewModelAware && !ReferenceEquals(viewModelAware, page)
                && !(page.Parent is Page parent && ReferenceEquals(parent.BindingContext, viewModelAware)))
                call(viewModelAware);
        }

        /// <summary>
        /// A failed navigation is returned, not thrown, and written to the error output as a device log would.
        /// </summary>
        private static INavigationResult Failed(string what, Exception exception)
        {
            Console.Error.WriteLine($"{what}: {exception}");
            return new NavigationResult { Success = false, Exception = exception };
        }
    }

    /// <summary>
    /// The pages registered for navigation, by name.
    /// </summary>
    internal static class PageNavigationRegistry
    {
        private static readonly ConcurrentDictionary<string, Type> _pages = new ConcurrentDictionary<string, Type>();

        public static void Register(string name, Type pageType) => _pages[name] = pageType;

        public static Type GetPageType(string name) => _pages.TryGetValue(name, out var pageType) ? pageType : null;
    }
}
