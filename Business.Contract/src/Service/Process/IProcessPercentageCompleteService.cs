using Business.Contract.Model.Process;
using Business.Contract.Service.ItemPercentageComplete;

namespace Business.Contract.Service.Process
{
    /// <summary>
    /// Follows how complete a process is.
    /// </summary>
    public interface IProcessPercentageCompleteService : IItemPercentageCompleteService<IProcess>
    {
    }
}
