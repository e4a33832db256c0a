/*
 * Failure stage of a company's dataset synchronization, carrying the exception. The exception
 * isn't checked and may be null.
 */
namespace BraviNor.Model.DomainEvent.Event
{
    /// <summary>
    /// <see cref="DatasetSynchronizationEventBase"/>
    /// </summary>
    public sealed class DatasetSynchronizationFailed : DatasetSynchronizationEventBase
    {
        public DatasetSynchronizationFailed(Company company, System.Exception ex) : base(company)
        {
            FailureException = ex;
        }

        public System.Exception FailureException { get; private set; }
    }
}
