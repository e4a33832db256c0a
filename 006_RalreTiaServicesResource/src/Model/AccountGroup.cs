using System.Collections.Generic;
using Newtonsoft.Json;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.JsonConverters;

namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A group of accounts within a chart of accounts; groups can nest under a parent group.
	/// </summary>
	public class AccountGroup : ModelBase
	{
		public string ChartOfAccountsId { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// Written to JSON as a string holding the items.
		/// </summary>
		[JsonConverter(typeof(AccountGroupItemsToString))]
		public List<AccountGroupItem> Items { get; set; }

		public string ParentAccountGroupId { get; set; }
	}
}
