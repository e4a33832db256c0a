using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// Base of the records attached to another record: LinkId names that record and LinkType its
	/// kind.
	/// </summary>
	public abstract class LinkBase : ModelBase
	{
		public string LinkId { get; set; }

		public string LinkType { get; set; }
	}
}
