using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// The company whose records the dataset holds.
	/// </summary>
	public class Company : ModelBase
	{
		public string Name { get; set; }

		public string BaseCurrency { get; set; }
	}
}
