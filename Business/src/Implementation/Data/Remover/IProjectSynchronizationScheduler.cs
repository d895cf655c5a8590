using System.Threading.Tasks;
using Business.Contract.Model.Project;

namespace Business.Implementation.Data.Remover
{
    /// <summary>
    /// Schedules task for execution based upon synchronization state
    /// </summary>
    public interface IProjectSynchronizationScheduler
    {
        /// <summary>
        /// Runs work for a project only after its synchronization has succeeded.
        /// </summary>
        bool IsProjectSynchronizing(IProject project);

        /// <summary>
        /// The factory is taken instead of a task so the work starts only once synchronization
        /// succeeds.
        /// </summary>
        void ExecuteTaskWhenSynchronizationIsSuccessful(
            IProject project,
            System.Func<Task> taskFactory
        );
    }
}
