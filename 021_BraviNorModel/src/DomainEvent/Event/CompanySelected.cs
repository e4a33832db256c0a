/*
 * Event carrying the newly selected company. A null company throws, so handlers always receive
 * one.
 */
using System;

namespace BraviNor.Model.DomainEvent.Event
{
    public sealed class CompanySelected : DomainEvent
    {
        public CompanySelected(Company selectedCompany)
        {
            Company = selectedCompany ?? throw new ArgumentNullException(nameof(selectedCompany));
        }

        public Company Company { get; private set; }
    }
}
