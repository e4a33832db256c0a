namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// The financial details of a customer or supplier.
	/// </summary>
	public class Financial
	{
		public string Currency { get; set; }
	}
}
