/*
 * Contract for deciding whether a value of type T counts as a transient fault.
 */
namespace RalreTia.TransientFaultHandling
{
    public interface ITransientDetectionStrategy<T>
    {
        bool IsTransientFault(T value);
    }
}
