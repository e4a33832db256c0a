namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A postal address; every part is optional free text.
	/// </summary>
	public class Address
	{
		public string Street1 { get; set; }

		public string Street2 { get; set; }

		public string Street3 { get; set; }

		public string City { get; set; }

		public string Region { get; set; }

		public string Postcode { get; set; }

		public string Country { get; set; }
	}
}
