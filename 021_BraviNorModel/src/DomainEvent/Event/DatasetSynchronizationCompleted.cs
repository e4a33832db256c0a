/*
 * Completion stage of a company's dataset synchronization. It adds nothing to the base, which
 * rejects a null company.
 */
namespace BraviNor.Model.DomainEvent.Event
{
    /// <summary>
    /// <see cref="DatasetSynchronizationEventBase"/>
    /// </summary>
    public sealed class DatasetSynchronizationCompleted : DatasetSynchronizationEventBase
    {
        public DatasetSynchronizationCompleted(Company company) : base(company)
        {
        }
    }    
}
