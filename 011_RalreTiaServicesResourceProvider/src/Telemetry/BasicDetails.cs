namespace RalreTia.Services.Telemetry
{
    /// <summary>
    /// The service a request goes to and the action it performs there.
    /// </summary>
    public class BasicDetails
    {
        public string Action { get; set; }

        public string Dependency { get; set; }
    }
}
