using Business.Contract.Model.Process;
using Business.Contract.Service.Controller;

namespace Business.Contract.Service.Process
{
    /// <summary>
    /// Reads, follows and sets the controlling team of a process.
    /// </summary>
    public interface IProcessControllerService : IControllerService<IProcess, IProcessController>
    {
    }
}
