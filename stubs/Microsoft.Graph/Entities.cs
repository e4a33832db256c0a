// Stands in for the Graph SDK v1-3 entity types: the tenant's groups, drive items, workbook parts and lists.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.Graph
{
	public class Entity
	{
		public string Id { get; set; }
		/// <summary>Properties the type does not declare; JSON objects come back as <see cref="JObject"/>.</summary>
		[JsonExtensionData] public IDictionary<string, object> AdditionalData { get; set; }
	}

	public class Group : Entity
	{
		public string Description { get; set; }
		public string DisplayName { get; set; }
	}

	public class BaseItem : Entity
	{
		public string Name { get; set; }
		public DateTimeOffset? CreatedDateTime { get; set; }
		public DateTimeOffset? LastModifiedDateTime { get; set; }
	}

	public class DriveItem : BaseItem
	{
		/// <summary>Not part of the item's JSON: content is read and written through the content request.</summary>
		[JsonIgnore] public Stream Content { get; set; }
		public File File { get; set; }
		public Folder Folder { get; set; }
	}

	public class File
	{
		[JsonExtensionData] public IDictionary<string, object> AdditionalData { get; set; }
	}

	public class Folder
	{
		public int? ChildCount { get; set; }
	}

	public class List : BaseItem
	{
		public string DisplayName { get; set; }
	}

	public class ListItem : BaseItem
	{
		public FieldValueSet Fields { get; set; }
	}

	public class FieldValueSet : Entity
	{
	}

	public class WorkbookTable : Entity
	{
	}

	public class WorkbookTableColumn : Entity
	{
		public string Name { get; set; }
		public int? Index { get; set; }
	}

	public class WorkbookTableRow : Entity
	{
		public int? Index { get; set; }
		/// <summary>The row's cells, two-dimensional: [[cell, cell, ...], ...].</summary>
		public JToken Values { get; set; }
	}

	public class WorkbookSessionInfo
	{
		public string Id { get; set; }
	}
}
