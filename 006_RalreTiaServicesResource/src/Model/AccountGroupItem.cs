namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// One member of an account group.
	/// </summary>
	public class AccountGroupItem
	{
		public string AccountId { get; set; }
	}
}
