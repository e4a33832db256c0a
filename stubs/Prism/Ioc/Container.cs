// Stands in for Prism's container abstraction (Prism.Ioc): IContainerRegistry, IContainerProvider and the
// registration helpers, RegisterForNavigation among them.
using System;
using Prism.Mvvm;
using Prism.Navigation;

namespace Prism.Ioc
{
    /// <summary>
    /// Registers the application's types with the container.
    /// </summary>
    public interface IContainerRegistry
    {
        /// <summary>Each resolve of <paramref name="from"/> creates a new <paramref name="to"/>.</summary>
        IContainerRegistry Register(Type from, Type to);

        /// <summary>Every resolve of <paramref name="from"/> gives the one <paramref name="to"/>.</summary>
        IContainerRegistry RegisterSingleton(Type from, Type to);

        /// <summary>Every resolve of <paramref name="type"/> gives <paramref name="instance"/>.</summary>
        IContainerRegistry RegisterInstance(Type type, object instance);
    }

    /// <summary>
    /// Creates registered types, and unregistered classes through their longest constructor.
    /// </summary>
    public interface IContainerProvider
    {
        object Resolve(Type type);

        /// <summary>Resolves <paramref name="type"/> giving these instances for dependencies of their types.</summary>
        object Resolve(Type type, params (Type Type, object Instance)[] parameters);
    }

    public static class ContainerExtensions
    {
        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
            registry.Register(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
            registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance) =>
            registry.RegisterInstance(typeof(T), instance);

        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));

        /// <summary>
        /// Makes the page reachable by navigation as <paramref name="name"/> (its class name by default); its
        /// view model is found by naming convention.
        /// </summary>
        public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry registry, string name = null) =>
            RegisterForNavigation(registry, typeof(TView), null, name);

        /// <summary>
        /// Makes the page reachable by navigation as <paramref name="name"/> (its class name by default), with
        /// a <typeparamref name="TViewModel"/> as its BindingContext.
        /// </summary>
        public static IContainerRegistry RegisterForNavigation<TView, TViewModel>(this IContainerRegistry registry, string name = null) =>
            RegisterForNavigation(registry, typeof(TView), typeof(TViewModel), name);

        private static IContainerRegistry RegisterForNavigation(IContainerRegistry registry, Type view, Type viewModel, string name)
        {
            PageNavigationRegistry.Register(name ?? view.Name, view);
            if (viewModel != null)
                ViewModelLocationProvider.Register(view, viewModel);
            return registry;
        }
    }
}
