namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// Who a request is made for, filled in by an IAuthenticationProvider before the request runs.
    /// </summary>
    public class RequestDetails
    {
        public string AccessToken { get; set; }

        public string ClientId { get; set; }

        public string GroupId { get; set; }

        public string UserEmail { get; set; }
    }
}
