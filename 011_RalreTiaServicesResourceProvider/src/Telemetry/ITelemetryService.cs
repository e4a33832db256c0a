using System;
using System.Collections.Generic;

namespace RalreTia.Services.Telemetry
{
    /// <summary>
    /// Records calls made to outside services.
    /// </summary>
    public interface ITelemetryService
    {
        /// <summary>
        /// Records one call to a dependency: what was done, when, for how long, whether it
        /// succeeded, and any further properties.
        /// </summary>
        void TrackDependency(string dependency, string action, DateTimeOffset startTime, TimeSpan duration, bool success, IDictionary<string, string> properties);
    }
}
