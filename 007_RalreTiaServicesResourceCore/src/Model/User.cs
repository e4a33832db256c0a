namespace RalreTia.Services.Resource.Core.Model
{
    /// <summary>
    /// The user who last changed an entity.
    /// </summary>
    public class User
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }
    }
}
