namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// An amount of tax together with the code of the tax it is charged under.
	/// </summary>
	public class TaxAmount
	{
		public double? Amount { get; set; }

		public string Code { get; set; }
	}
}
