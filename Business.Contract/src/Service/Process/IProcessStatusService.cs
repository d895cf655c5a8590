/*
 * Streams the latest virtual status of one process as an observable.
 */
using System;
using Business.Contract.Model.Process;

namespace Business.Contract.Service.Process
{
    public interface IProcessStatusService
    {
        IObservable<IProcessVirtualStatus> ObserveLatestProcessStatus(IProcess process);
    }
}
