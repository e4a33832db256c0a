using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A chart of accounts; account groups refer to it through ChartOfAccountsId.
	/// </summary>
	public class ChartOfAccounts : ModelBase
	{
		public string Name { get; set; }
	}
}
