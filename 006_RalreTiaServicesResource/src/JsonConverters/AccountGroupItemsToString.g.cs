using RalreTia.Services.Resource.Model;
using Newtonsoft.Json;
using System;

namespace RalreTia.Services.Resource.JsonConverters   
{
	/// <summary>
	/// Account Group items are specified as an array of strings (account identifiers)
	/// but are deserialized as an array of <see cref="AccountGroupItem"/>.
	/// </summary>
	public class AccountGroupItemsToString : JsonConverter
	{
		public override bool CanConvert(Type type)
		{
			return type.IsGenericType &&
				type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>) &&
				type.GenericTypeArguments[0] == typeof(AccountGroupItem);
		}
		
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			writer.WriteValue(JsonConvert.SerializeObject(value));
		}
	}
}
