using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using BraviNor.Common.Localization;
using BraviNor.Localization.Interfaces;
using BraviNor.Model;
using BraviNor.Model.Schema;
using BraviNor.Model.Transaction;

namespace BraviNor.Localization
{
    /// <summary>
    /// Gives each company the regional capture schema named by its schema name. Schemas are
    /// embedded resources named after their region, read once per provider and then cached.
    /// </summary>
    public class SchemaProvider : ISchemaProvider
    {
        private const string ResourceNameFormat = "BraviNor.Localization.Schemas.{0}.json";

        /// <summary>
        /// The region of each supported schema, which names its resource.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> _SchemaRegions = new Dictionary<string, string>
        {
            { SupportedSchema.Sage_50_GB_Accounts, "GB" },
            { SupportedSchema.Sage_50_CA_Accounts, "CA" },
            { SupportedSchema.Sage_50_US_Accounts, "US" },
            { SupportedSchema.Sage_50_DE_Accounts, "DE" },
            { SupportedSchema.Sage_50_ES_Accounts, "ES" },
            { SupportedSchema.Sage_50_FR_Accounts, "FR" },
            { SupportedSchema.Sage_50_CH_Accounts, "CH" },
            { SupportedSchema.Sage_50_ZA_Accounts, "ZA" },
            { SupportedSchema.Sage_50_MY_Accounts, "MY" }
        };

        private readonly ISchemaReader _schemaReader;
        private readonly ConcurrentDictionary<string, RegionalSchema> _schemas = new ConcurrentDictionary<string, RegionalSchema>();

        public SchemaProvider() : this(new SchemaReader())
        {
        }

        public SchemaProvider(ISchemaReader schemaReader)
        {
            _schemaReader = schemaReader ?? throw new ArgumentNullException(nameof(schemaReader));
        }

        /// <summary>
        /// A company whose schema name is blank or not supported throws ArgumentException; read
        /// failures come from the schema reader.
        /// </summary>
        public async Task<RegionalSchema> GetSchemaAsync(Company company)
        {
            if (company == null)
            {
                throw new ArgumentNullException(nameof(company));
            }

            var schemaName = company.SchemaName;
            if (!SchemaValidator.IsSupported(schemaName) || !_SchemaRegions.TryGetValue(schemaName, out var region))
            {
                throw new ArgumentException($"Schema '{schemaName}' is not supported", nameof(company));
            }

            if (_schemas.TryGetValue(schemaName, out var schema))
            {
                return schema;
            }

            schema = await _schemaReader.ReadSchemaFromLocalResource(string.Format(ResourceNameFormat, region));
            return _schemas.GetOrAdd(schemaName, schema);
        }

        /// <summary>
        /// The rules for one transaction type, joined with the schema's reference delimiter.
        /// </summary>
        public async Task<TransactionSchema> GetTransactionSchemaAsync(Company company, TransactionType transactionType)
        {
            var schema = await GetSchemaAsync(company);
            return new TransactionSchema(schema.Delimiter, schema.GetTransaction(transactionType));
        }
    }
}
