/*
 * Start stage of a company's dataset synchronization, typed separately so handlers keyed by exact
 * type can subscribe to it alone.
 */
namespace BraviNor.Model.DomainEvent.Event
{
    /// <summary>
    /// <see cref="DatasetSynchronizationEventBase"/>
    /// </summary>
    public sealed class DatasetSynchronizationStarted : DatasetSynchronizationEventBase
    {
        public DatasetSynchronizationStarted(Company company) : base(company)
        {
        }
    }
}
