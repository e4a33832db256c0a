using System.Collections.Generic;
using System.Linq;
using BraviNor.Model.Resource;
using BraviNor.Model.Transaction;

namespace BraviNor.UI.Core
{
    /// <summary>
    /// Tax code helpers for the transaction screens: parent codes and their child codes, and the
    /// tax amounts kept per entry field.
    /// </summary>
    public static class TaxCodeExtensions
    {
        /// <summary>
        /// The codes whose parent is the given code.
        /// </summary>
        public static IEnumerable<TaxCode> GetChildTaxCodes(this IEnumerable<TaxCode> taxCodes, TaxCode parentTaxCode)
        {
            return taxCodes.Where(parentTaxCode.IsParentOf).ToList();
        }

        /// <summary>
        /// The codes left once every child of another code in the list is taken out.
        /// </summary>
        public static IEnumerable<TaxCode> RemoveChildCodes(this IEnumerable<TaxCode> taxCodes)
        {
            var codes = taxCodes.ToList();
            return codes.Where(code => !codes.Any(parent => parent.IsParentOf(code))).ToList();
        }

        /// <summary>
        /// True for a code with a rate above zero.
        /// </summary>
        public static bool IsTaxable(this TaxCode taxCode)
        {
            return taxCode.Rate > 0;
        }

        public static void AddOrUpdateTaxAmount(this IDictionary<string, TaxAmount> taxAmounts, string key, TaxAmount taxAmount)
        {
            taxAmounts[key] = taxAmount;
        }
    }
}
