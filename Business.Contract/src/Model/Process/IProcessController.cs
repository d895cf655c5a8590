using Business.Contract.Model.Controller;

namespace Business.Contract.Model.Process
{
    /// <summary>
    /// The team controlling a process.
    /// </summary>
    public interface IProcessController : IController
    {
    }
}
