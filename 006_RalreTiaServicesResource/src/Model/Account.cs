namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A ledger account; accounts can nest under a parent account.
	/// </summary>
	public class Account : CodeBase
	{
		public string Currency { get; set; }

		public double? Balance { get; set; }

		public string ParentAccountId { get; set; }
	}
}
