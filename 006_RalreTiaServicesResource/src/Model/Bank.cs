namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A bank account: an account with the kind of bank it is.
	/// </summary>
	public class Bank : Account
	{
		/// <summary>
		/// The member names are read by name on the app side, so they stay as they are.
		/// </summary>
		public enum BankType
		{
			Cheque = 1,
			Cash,
			CreditCard
		}

		public BankType? Type { get; set; }
	}
}
