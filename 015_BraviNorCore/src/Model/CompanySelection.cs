/*
 * Holds a read-only copy of a company's name and group; the private constructor forces creation
 * through FromCompany, which rejects null.
 */
using System;
using BraviNor.Model;

namespace BraviNor.Core.Model
{
    public class CompanySelection
    {
        private CompanySelection() { }

        public string Name { get; private set; }
        public Company.MicrosoftGroupIdentifier Group { get; private set; }

        public static CompanySelection FromCompany(Company company)
        {
            if (company is null) throw new ArgumentNullException(nameof(company));

            return new CompanySelection { Name = company.Name, Group = company.Group };
        }
    }
}
