using Business.Contract.Service.Process;

namespace Business.Service.Process
{
    /// <summary>
    /// Internal process service, registered beside the public one.
    /// </summary>
    internal interface IProcessServiceInternal : IProcessService
    {
    }
}
