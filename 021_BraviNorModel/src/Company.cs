/*
 * Models a company as a required identity group plus an optional resource record, dataset metadata
 * and a fallback schema name. Id, Name and SchemaName are derived from those parts.
 * IsValidForCapture checks the resource's identifier, its name and the resolved schema before
 * asking SchemaValidator whether that schema is supported. The VAT scheme comes from the
 * resource's raw extension JSON, which is parsed on first demand and cached. CreateResourceContext
 * combines a caller's token and email with this company's group id.
 */
using Newtonsoft.Json;
using BraviNor.Common.Localization;
using BraviNor.Model.Authentication;
using BraviNor.Model.Resource;
using System;
using System.Collections.Generic;
namespace BraviNor.Model
{
	public class Company
	{
		[JsonConstructor]
		public Company(MicrosoftGroupIdentifier group)
		{
			// Id reads Group.Id with no null check, so rejecting a null group here is what lets Id
			// be read without guarding.
			this.Group = group ?? throw new ArgumentNullException(nameof(group));
		}
		[JsonIgnore]
		public string Name => this.Resource?.Name;
		[JsonIgnore]
		public string Id => this.Group.Id;
		[JsonProperty("group")]
		public MicrosoftGroupIdentifier Group { get; private set; }
		[JsonProperty("dataset")]
		public DatasetMetadata Dataset { get; set; }
		[JsonProperty("resource")]
		public BraviNor.Model.Resource.Company Resource { get; set; }
		[JsonProperty("defaultSchemaName")]
		public string DefaultSchemaName { get; set; }
		[JsonIgnore]
		public string SchemaName
		{
			get
			{
				// A whitespace-only resource schema counts as absent: " " falls back to
				// DefaultSchemaName, while " gb " returns "gb"; with both absent the result is
				// null.
				if (!string.IsNullOrWhiteSpace(Resource?.Schema))
				{
					return Resource.Schema?.Trim();
				}
				else
				{
					return DefaultSchemaName?.Trim();
				}
			}
		}
		[JsonIgnore]
		public bool IsValidForCapture
		{
			get
			{
				var resource = Resource;
				// A null Resource makes the first test false, and SchemaValidator is consulted
				// only after all three tests pass.
				if ((resource?.HasValidIdentifier ?? false)
					&& (resource?.HasValidName ?? false)
					&& !string.IsNullOrWhiteSpace(SchemaName))
				{
					return SchemaValidator.IsSupported(SchemaName);
				}
				else
				{
					return false;
				}
			}
		}
		[JsonIgnore]
		public CompanyExtensions.UKIVatScheme? VatScheme
		{
			// Null when there is no extension JSON, the JSON fails to parse, or it has no
			// x-VATScheme entry.
			get => ResourceExtensionData?.VatScheme;
		}
		private CompanyExtensions _resourceExtensionData;
		private CompanyExtensions ResourceExtensionData
		{
			get
			{
				// Only a successful non-null parse is cached, so a missing or bad payload is
				// re-parsed on every read; once cached, replacing Resource does not refresh the
				// value.
				if (_resourceExtensionData == null)
				{
					if (!string.IsNullOrWhiteSpace(Resource?.ExtensionPropertiesRaw))
					{
						// Malformed extension JSON is swallowed here, so VatScheme reads as null
						// instead of throwing.
						try
						{
							var companyExtensions = JsonConvert.DeserializeObject<CompanyExtensions>(Resource.ExtensionPropertiesRaw);
							_resourceExtensionData = companyExtensions;
						}
						catch (System.Exception)
						{
						}
					}
				}
				return _resourceExtensionData;
			}
		}
		public ResourceAuthenticationContext CreateResourceContext(AuthenticationContext authContext)
		{
			if (authContext == null)
			{
				throw new ArgumentNullException(nameof(authContext));
			}
			// Guards CreateResourceContext against a group whose Id is null or blank.
			if (string.IsNullOrWhiteSpace(this.Group?.Id))
			{
				throw new ApplicationException("Group identifier cannot be determined");
			}
			return new ResourceAuthenticationContext(authContext.Token, authContext.UserEmail, this.Group.Id);
		}
		public override string ToString()
		{
			// Blank parts print as <Null>; for example, with Id "a1" and no resource the result is
			// "Company: Id: 'a1', Name: '<Null>'".
			return $"Company: Id: '{GetValueOrNullString(Id)}', Name: '{GetValueOrNullString(Name)}'";
		}
		private string GetValueOrNullString(string value)
		{
			if (!string.IsNullOrWhiteSpace(value))
			{
				return value;
			}
			return "<Null>";
		}
		public class DatasetMetadata
		{
			[JsonProperty("id")]
			public string Id { get; set; }
			[JsonProperty("version")]
			public string Version { get; set; }
			[JsonProperty("areRolesApplied")]
			public bool AreRolesApplied { get; set; }
			[JsonProperty("isRolesEnabled")]
			public bool IsRolesEnabled { get; set; }
		}
		/// <summary>
		/// Equality and the hash code both use Id alone, compared case-sensitively, so two
		/// identifiers with different names but the same Id are equal.
		/// </summary>
		public class MicrosoftGroupIdentifier : IEquatable<MicrosoftGroupIdentifier>
		{
			[JsonConstructor]
			public MicrosoftGroupIdentifier(string id, string name)
			{
				// The id must parse as a Guid and the name must be non-blank, so JSON with a bad
				// group throws during deserialization.
				if (!IsValidId(id))
				{
					throw new ArgumentException("Must be a valid Guid", nameof(id));
				}
				this.Id = id;
				if (string.IsNullOrWhiteSpace(name))
				{
					throw new ArgumentNullException(nameof(name));
				}
				this.Name = name;
			}
			[JsonProperty("id")]
			public string Id { get; private set; }
			[JsonProperty("name")]
			public string Name { get; private set; }
			#region IEquatable Implementation
			public bool Equals(MicrosoftGroupIdentifier other)
			{
				return other != null && this.Id.Equals(other.Id, StringComparison.InvariantCulture);
			}
			public override int GetHashCode()
			{
				return this.Id.GetHashCode();
			}
			private bool IsValidId(string value)
			{
				return !string.IsNullOrWhiteSpace(value) && Guid.TryParse(value, out var _);
			}
			#endregion
		}
		public class CompanyExtensions
		{
			[JsonProperty("x-customerAnalysis")]
			public IEnumerable<string> CustomerAnalysis { get; set; }
			[JsonProperty("x-supplierAnalysis")]
			public IEnumerable<string> SupplierAnalysis { get; set; }
			[JsonProperty("x-VATScheme")]
			public UKIVatScheme? VatScheme { get; set; }
			/// <summary>
			/// Newtonsoft maps x-VATScheme to this enum from either the member name or its numeric
			/// value (0, 10, 20, 30, 40).
			/// </summary>
			public enum UKIVatScheme
			{
				Standard = 0,
				StandardCash = 10,
				FlatRate = 20,
				FlatRateCash = 30,
				IrishCash = 40
			}
		}
	}
}
