namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A cost category.
	/// </summary>
	public class Cost : CodeBase
	{
		public string Type { get; set; }
	}
}
