/*
 * Takes no arguments, so the base receives a null message and a null inner exception.
 */
namespace Business.Contract.Exceptions.Synchronization
{
    public class SynchronizationCancelledException : SynchronizationException
    {
        public SynchronizationCancelledException()
        {
        }
    }
}
