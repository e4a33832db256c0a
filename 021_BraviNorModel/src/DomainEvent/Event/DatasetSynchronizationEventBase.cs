using System;

namespace BraviNor.Model.DomainEvent.Event
{
    /// <summary>
    /// Base mechanism for state of a Company Dataset synchronization.
    /// </summary>
    public abstract class DatasetSynchronizationEventBase : DomainEvent
    {
        /// <summary>
        /// A null company throws, so every sync event always names its company.
        /// </summary>
        public DatasetSynchronizationEventBase(Company company)
        {
            Company = company ?? throw new ArgumentNullException(nameof(company));
        }

        public Company Company { get; private set; }
    }    
}
