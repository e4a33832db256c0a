// Stands in for Prism.Forms' application base (Prism.PrismApplication with Unity) and IPlatformInitializer.
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Prism.Unity;
using Xamarin.Forms;

namespace Prism
{
    /// <summary>
    /// Registers the platform's types (<see cref="IPlatformInitializer"/>), on the platform that starts the
    /// application.
    /// </summary>
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    /// <summary>
    /// A Xamarin.Forms application with a container: on construction it registers the navigation service, the
    /// page dialog service, the event aggregator (one for the application) and "NavigationPage" for
    /// navigation, then the platform's and the application's types (<see cref="RegisterTypes"/>), and then
    /// calls <see cref="OnInitialized"/>, which navigates to the first page.
    /// </summary>
    public abstract class PrismApplication : Application
    {
        protected PrismApplication(IPlatformInitializer platformInitializer = null)
        {
            var container = new UnityContainerExtension();
            Container = container;
            container.RegisterInstance<IContainerProvider>(container);
            container.Register<INavigationService, PageNavigationService>();
            container.RegisterSingleton<IPageDialogService, PageDialogService>();
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterForNavigation<NavigationPage>();

            platformInitializer?.RegisterTypes(container);
            RegisterTypes(container);

            NavigationService = Container.Resolve<INavigationService>();
            OnInitialized();
        }

        /// <summary>
        /// Resolves the registered types.
        /// </summary>
        public IContainerProvider Container { get; }

        /// <summary>
        /// Navigates from the page on top (or to the first page).
        /// </summary>
        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
