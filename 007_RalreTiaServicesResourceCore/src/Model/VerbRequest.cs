namespace RalreTia.Services.Resource.Core.Model
{
    /// <summary>
    /// A command sent to the accounting side.
    /// </summary>
    public class VerbRequest : VerbBase
    {
    }
}
