namespace BraviNor.Model.DomainEvent
{

    /// <summary>
    /// Base of all DomainEvent implementations.
    /// </summary>
    public abstract class DomainEvent
    {
        /// <summary>
        /// Protected so that only subclasses can be created.
        /// </summary>
        protected DomainEvent()
        {            
        }
    }
}
