using Business.Contract.Model.Process;
using Business.Contract.Service.Viewer;

namespace Business.Contract.Service.Process
{
    /// <summary>
    /// Reads and records who has viewed a process.
    /// </summary>
    public interface IProcessViewerService : IViewerService<IProcess, IProcessViewer>
    {
    }
}
