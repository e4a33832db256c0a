/*
 * Settings for the schema service, held through BaseConfig under two keys. Validate requires a
 * base URI and a non-empty default schema id.
 */
using System;
using RalreTia.Components;
using RalreTia.Services.Schema.Overdrive;

namespace RalreTia.Services.Schema.Overdrive
{
	public class OverdriveSchemaConfig : BaseConfig
	{
		private const string BASE_URI = "BASE_SCHEMA_URI";
		private const string DEFAULT_SCHEMA = "DEFAULT_SCHEMA";

		public Uri BaseUri
		{
			get => GetValueWithDefault<Uri>(BASE_URI, null);
			set => SetValue(BASE_URI, value);
		}

		public string DefaultSchema
		{
			// Used when no default schema id has been set.
			get => GetValueWithDefault<string>(DEFAULT_SCHEMA, "sage-50-global");
			set => SetValue(DEFAULT_SCHEMA, value);
		}

		public override void Validate()
		{
			ValidateBaseUriNotEmpty();
		}

		private void ValidateBaseUriNotEmpty()
		{
			// A null base URI throws before the default schema id is checked.
			if (BaseUri == null)
			{
				throw new ArgumentNullException(nameof(BaseUri));
			}

			ValidateStringNotEmpty(DefaultSchema, nameof(DefaultSchema));
		}
	}
}
