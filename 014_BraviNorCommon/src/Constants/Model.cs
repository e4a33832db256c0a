/*
 * Nests one tax-code constant, T9, the non-VAT-able code, under Model.Resource.TaxCode.
 */
namespace BraviNor.Common.Constants
{
    public static class Model
    {
        public static class Resource
        {
            public static class TaxCode
            {
                public const string NonVatableCode = "T9";
            }
        }
    }
}
