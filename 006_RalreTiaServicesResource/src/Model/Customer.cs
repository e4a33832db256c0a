namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A customer; Status, Financial and Social are nested records.
	/// </summary>
	public class Customer : CodeBase
	{
		public class CustomerStatus
		{
			public bool? Active { get; set; }
		}

		public CustomerStatus Status { get; set; } = new CustomerStatus();

		public Financial Financial { get; set; } = new Financial();

		public Social Social { get; set; }
	}
}
