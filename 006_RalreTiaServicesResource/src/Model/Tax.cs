namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A tax code; a tax can point at a parent tax through ParentId.
	/// </summary>
	public class Tax : CodeBase
	{
		public double? Rate { get; set; }

		public string ParentId { get; set; }
	}
}
