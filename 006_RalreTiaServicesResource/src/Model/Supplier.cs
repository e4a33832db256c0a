namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A supplier; it has the same shape as Customer.
	/// </summary>
	public class Supplier : CodeBase
	{
		public class SupplierStatus
		{
			public bool? Active { get; set; }
		}

		public SupplierStatus Status { get; set; } = new SupplierStatus();

		public Financial Financial { get; set; } = new Financial();

		public Social Social { get; set; }
	}
}
