// Stands in for Xamarin.Auth's AccountStore and Account: the device key store, here a JSON file (accounts.json) in the
// app data folder named by the setting BRAVINOR_DATA (default: a folder under the user's local application data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Xamarin.Auth
{
	/// <summary>An account kept in the store: a user name and its properties.</summary>
	public class Account
	{
		/// <summary>The account's user name; Save replaces the service's account with the same name.</summary>
		public string Username { get; set; }

		/// <summary>The values kept with the account.</summary>
		public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
	}

	/// <summary>The store of accounts per service.</summary>
	public class AccountStore
	{
		private static readonly object Sync = new object();
		private readonly string _path;

		private AccountStore(string path)
		{
			_path = path;
		}

		/// <summary>The store of this device, in the app data folder named by the setting at the time of the call.</summary>
		public static AccountStore Create()
		{
			var folder = Environment.GetEnvironmentVariable("BRAVINOR_DATA");
			if (string.IsNullOrEmpty(folder))
			{
				folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "receipt-capture");
			}
			return new AccountStore(Path.Combine(Directory.CreateDirectory(Path.GetFullPath(folder)).FullName, "accounts.json"));
		}

		/// <summary>Copies of the accounts saved for the service; changes count once saved.</summary>
		public IEnumerable<Account> FindAccountsForService(string serviceId)
		{
			lock (Sync)
			{
				return Load().TryGetValue(serviceId, out var accounts) ? accounts : new List<Account>();
			}
		}

		/// <summary>Saves the account for the service, replacing the one with the same user name.</summary>
		public void Save(Account account, string serviceId)
		{
			lock (Sync)
			{
				var store = Load();
				if (!store.TryGetValue(serviceId, out var accounts))
				{
					store[serviceId] = accounts = new List<Account>();
				}
				accounts.RemoveAll(a => a.Username == account.Username);
				accounts.Add(account);
				File.WriteAllText(_path, JsonConvert.SerializeObject(store, Formatting.Indented));
			}
		}

		private Dictionary<string, List<Account>> Load()
		{
			return File.Exists(_path)
				? JsonConvert.DeserializeObject<Dictionary<string, List<Account>>>(File.ReadAllText(_path))
				: new Dictionary<string, List<Account>>();
		}
	}
}
