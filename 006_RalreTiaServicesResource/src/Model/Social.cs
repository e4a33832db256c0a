namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// The social details of a customer or supplier; the schema names no fields of its own.
	/// </summary>
	public class Social
	{
	}
}
