using System;

namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A communication with the linked record, such as a letter or a call.
	/// </summary>
	public class Communication : LinkBase
	{
		public DateTime? Date { get; set; }

		public string Type { get; set; }

		public string Subject { get; set; }
	}
}
