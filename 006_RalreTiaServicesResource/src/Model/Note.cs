namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A note on the linked record.
	/// </summary>
	public class Note : LinkBase
	{
		public string Value { get; set; }
	}
}
