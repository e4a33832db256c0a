/*
 * Declares the nine supported schema names as const strings. SchemaValidator reads them by
 * reflection, so adding a constant here is enough to make a name supported.
 */
namespace BraviNor.Common.Localization
{
    public static class SupportedSchema
    {
        public const string Sage_50_GB_Accounts = "sage-50-gb-accounts";
        public const string Sage_50_CA_Accounts = "sage-50-ca-accounts";
        public const string Sage_50_US_Accounts = "sage-50-us-accounts";
        public const string Sage_50_DE_Accounts = "sage-50-de-accounts";
        public const string Sage_50_ES_Accounts = "sage-50-es-accounts";
        public const string Sage_50_FR_Accounts = "sage-50-fr-accounts";
        /// <summary>
        /// This value ends in "-start", unlike the others' plain "-accounts" suffix.
        /// </summary>
        public const string Sage_50_CH_Accounts = "sage-50-ch-accounts-start";
        public const string Sage_50_ZA_Accounts = "sage-50-za-accounts";
        public const string Sage_50_MY_Accounts = "sage-50-my-accounts";
    }
}
