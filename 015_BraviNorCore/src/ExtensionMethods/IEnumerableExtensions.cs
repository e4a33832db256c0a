/*
 * Lazily maps each Company in a sequence to a CompanySelection through FromCompany, so conversion
 * only happens as the result is enumerated.
 */
using System.Collections.Generic;
using BraviNor.Core.Model;
using BraviNor.Model;

namespace BraviNor.Core.ExtensionMethods
{
    public static class IEnumerableExtensions
    {
        public static IEnumerable<CompanySelection> ToCompanySelection(this IEnumerable<Company> companies)
        {
            foreach(var company in companies)
            {
                yield return CompanySelection.FromCompany(company);
            }
        }
    }
}
