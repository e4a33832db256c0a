namespace RalreTia.Services.Resource.Core.Model
{
    /// <summary>
    /// A command record: the verb (for example "posttransaction"), its JSON payload, and the user
    /// and client that sent it.
    /// </summary>
    public abstract class VerbBase : ModelBase
    {
        /// <summary>
        /// Format of dates written into verb records.
        /// </summary>
        public const string DATE_FORMAT = "o";

        public string UserId { get; set; }

        public string ClientId { get; set; }

        public string Verb { get; set; }

        public string Payload { get; set; }

        public string Hash { get; set; }
    }
}
