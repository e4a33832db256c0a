using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// Base of the records identified by a code and described by free text, such as Account and
	/// Customer.
	/// </summary>
	public abstract class CodeBase : ModelBase
	{
		public string Code { get; set; }

		public string Description { get; set; }
	}
}
