// Stands in for the Graph SDK v1-3 entity types (the cloud tenant's records).
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.Graph
{
	public class Entity
	{
		[JsonProperty("id")] public string Id { get; set; }
		[JsonExtensionData] public IDictionary<string, object> AdditionalData { get; set; }
	}

	public class ListItem : Entity
	{
		[JsonProperty("fields")] public FieldValueSet Fields { get; set; }
	}

	public class FieldValueSet : Entity
	{
	}

	public class WorkbookTableColumn : Entity
	{
		[JsonProperty("name")] public string Name { get; set; }
		[JsonProperty("index")] public int? Index { get; set; }
	}
}
