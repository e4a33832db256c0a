/*
 * Models a person linked to another record, with contact details and a postal address.
 */
namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A contact person of the linked record.
	/// </summary>
	public class Contact : LinkBase
	{
		public string Name { get; set; }

		public string Email { get; set; }

		public string JobRole { get; set; }

		public string Type { get; set; }

		public string Telephone { get; set; }

		public string OtherTelephone { get; set; }

		public string MobilePhone { get; set; }

		/// <summary>
		/// Starts as an empty Address, so its fields can be set on a new Contact directly.
		/// </summary>
		public RalreTia.Contract.Address Address { get; set; } = new RalreTia.Contract.Address();
	}
}
