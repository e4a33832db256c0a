using System.Collections.Generic;

namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A project, with the ids of the cost categories booked to it.
	/// </summary>
	public class Project : CodeBase
	{
		public string Status { get; set; }

		public List<string> CostIds { get; set; }
	}
}
