using System.Collections.Generic;
using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// The answer to a verb request: its outcome and the messages that go with it.
	/// </summary>
	public class VerbResponse : VerbBase
	{
		public enum VerbResponseState
		{
			Success = 1,
			Failure = 2,
			Unknown = 3
		}

		public class VerbResponseMessage
		{
			public string Message { get; set; }

			public string LinkId { get; set; }

			public VerbResponseContext Context { get; set; }
		}

		public class VerbResponseContext
		{
			public string Code { get; set; }

			public string Data { get; set; }

			public string StatusCode { get; set; }
		}

		/// <summary>
		/// Null while the outcome is not known.
		/// </summary>
		public VerbResponseState? State { get; set; }

		public List<VerbResponseMessage> Messages { get; set; }
	}
}
