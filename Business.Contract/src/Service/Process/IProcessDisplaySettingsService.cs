/*
 * Reads display settings as an observable stream and replaces them asynchronously.
 */
using System;
using System.Threading.Tasks;

namespace Business.Contract.Service.Process
{
    public interface IProcessDisplaySettingsService
    {
        IObservable<ProcessDisplaySettings> ObserveProcessDisplaySettings();

        Task SetProcessDisplaySettingsAsync(ProcessDisplaySettings displaySettings);
    }
}
