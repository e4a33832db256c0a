/*
 * Checks that SchemaProvider picks a regional schema from the company's DefaultSchemaName and
 * serves the transaction schemas inside it. It also checks that unsupported names are rejected,
 * and that SchemaReader fails with an ApplicationException naming the resource when a schema
 * resource does not exist. A repeated request for the same company returns the same regional
 * instance.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BraviNor.Common.Localization;
using BraviNor.Localization;
using BraviNor.Model.Transaction;
using Xunit;
using ModelCompany = BraviNor.Model.Company;

namespace BraviNor.Tests.Part020
{
    public class SchemaProviderTests
    {
        /// <summary>
        /// Only DefaultSchemaName is set. The group id is random.
        /// </summary>
        private static ModelCompany CompanyWithSchema(string schemaName) =>
            new ModelCompany(new ModelCompany.MicrosoftGroupIdentifier(Guid.NewGuid().ToString(), "Test company")) { DefaultSchemaName = schemaName };

        [Fact]
        public async Task GetSchemaAsync_LoadsTheCompanysRegionalSchemaAndItsTransactionSchemas()
        {
            var provider = new SchemaProvider();
            var company = CompanyWithSchema(SupportedSchema.Sage_50_GB_Accounts);

            var regional = await provider.GetSchemaAsync(company);
            var expense = await provider.GetTransactionSchemaAsync(company, TransactionType.Expense);

            Assert.Equal("GB", regional.Region);
            // A second request returns the very same object, so the regional schema is kept after
            // the first load.
            Assert.Same(regional, await provider.GetSchemaAsync(company));
            Assert.Equal(TransactionType.Expense, expense.Type);
            // A transaction schema uses its regional schema's delimiter for component references.
            Assert.Equal(regional.Delimiter, expense.ComponentReferenceDelimiter);
            Assert.True(expense.Net.IsRequired);
            // The Expense schema has no Customer field.
            Assert.Null(expense.Customer);
        }

        /// <summary>
        /// Each supported schema constant maps to one region.
        /// </summary>
        [Theory]
        [InlineData(SupportedSchema.Sage_50_GB_Accounts, "GB")]
        [InlineData(SupportedSchema.Sage_50_CA_Accounts, "CA")]
        [InlineData(SupportedSchema.Sage_50_US_Accounts, "US")]
        [InlineData(SupportedSchema.Sage_50_DE_Accounts, "DE")]
        [InlineData(SupportedSchema.Sage_50_ES_Accounts, "ES")]
        [InlineData(SupportedSchema.Sage_50_FR_Accounts, "FR")]
        [InlineData(SupportedSchema.Sage_50_CH_Accounts, "CH")]
        [InlineData(SupportedSchema.Sage_50_ZA_Accounts, "ZA")]
        [InlineData(SupportedSchema.Sage_50_MY_Accounts, "MY")]
        public async Task GetSchemaAsync_HasASchemaForEverySupportedSchema(string schemaName, string region)
        {
            var regional = await new SchemaProvider().GetSchemaAsync(CompanyWithSchema(schemaName));

            Assert.Equal(region, regional.Region);
            // Every regional schema holds one transaction schema per TransactionType value, and
            // every field has a display name key.
            Assert.Equal(Enum.GetValues(typeof(TransactionType)).Length, regional.Transactions.Count());
            Assert.All(regional.Transactions, transaction => Assert.All(transaction.Fields, field => Assert.NotNull(field.DisplayNameKey)));
        }

        /// <summary>
        /// Null, blank and unknown names all throw ArgumentException.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData(" ")]
        [InlineData("accounts")]
        public async Task GetSchemaAsync_RejectsAnUnsupportedSchemaName(string schemaName)
        {
            await Assert.ThrowsAsync<ArgumentException>(() => new SchemaProvider().GetSchemaAsync(CompanyWithSchema(schemaName)));
        }

        [Fact]
        public async Task ReadSchemaFromLocalResource_FailsForAMissingResource()
        {
            // The error message contains the part of the resource name that was asked for.
            var error = await Assert.ThrowsAsync<ApplicationException>(() => new SchemaReader().ReadSchemaFromLocalResource("BraviNor.Localization.Schemas.XX.json"));
            Assert.Contains("XX", error.Message);
        }
    }
}
