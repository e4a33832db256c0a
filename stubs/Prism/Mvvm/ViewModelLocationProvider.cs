// Stands in for Prism's ViewModelLocationProvider (Prism.Mvvm): which view model a page gets.
using System;
using System.Collections.Concurrent;

namespace Prism.Mvvm
{
    /// <summary>
    /// Maps page types to view model types: first the ones registered, then the naming convention
    /// "A.Views.XPage" to "A.ViewModels.XPageViewModel" in the page's assembly ("...View" to "...ViewModel").
    /// </summary>
    public static class ViewModelLocationProvider
    {
        private static readonly ConcurrentDictionary<Type, Type> _registered = new ConcurrentDictionary<Type, Type>();

        public static void Register(Type viewType, Type viewModelType)
        {
            _registered[viewType] = viewModelType;
        }

        /// <summary>
        /// The view model type for the page type, or null when there is none.
        /// </summary>
        public static Type GetViewModelType(Type viewType)
        {
            if (_registered.TryGetValue(viewType, out var viewModelType))
                return viewModelType;

            var viewName = viewType.FullName.Replace(".Views.", ".ViewModels.");
            var suffix = viewName.EndsWith("View") ? "Model" : "ViewModel";
            return Type.GetType($"{viewName}{suffix}, {viewType.Assembly.FullName}");
        }
    }
}
