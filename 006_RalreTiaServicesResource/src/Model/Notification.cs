using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A message for the users of the dataset; MimeType gives the format of Message.
	/// </summary>
	public class Notification : ModelBase
	{
		public string Message { get; set; }

		public string MimeType { get; set; }

		public string Category { get; set; }

		public string Severity { get; set; }
	}
}
