using System;
using System.Reflection;
using BraviNor.UI.Core.Interfaces;
using Xamarin.Forms;

namespace BraviNor.UI.Core.Services
{
    /// <summary>
    /// Reports usage events by their metric name to the registered analytics handler. Nothing is
    /// reported when no handler is registered, which is the case unless MainApp.EnableCaptureAnalytics
    /// is set.
    /// </summary>
    public static class AnalyticsService
    {
        public static void LogEvent(AnalyticsEvent analyticsEvent)
        {
            var handler = DependencyService.Get<IAnalyticsHandler>();
            if (handler == null)
            {
                return;
            }

            var metric = typeof(AnalyticsEvent).GetField(analyticsEvent.ToString())?.GetCustomAttribute<AnalyticsMetricAttribute>();
            handler.LogEvent(metric?.Name ?? analyticsEvent.ToString());
        }

        /// <summary>
        /// The name under which an AnalyticsEvent member is reported.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field)]
        public sealed class AnalyticsMetricAttribute : Attribute
        {
            public AnalyticsMetricAttribute(string name)
            {
                Name = name;
            }

            public string Name { get; }
        }
    }
}
