namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A division (department); divisions can nest under a parent division.
	/// </summary>
	public class Division : CodeBase
	{
		public string ParentDivisionId { get; set; }
	}
}
