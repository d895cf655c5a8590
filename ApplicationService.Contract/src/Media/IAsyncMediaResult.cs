/*
 * A media result whose stream can also be obtained asynchronously.
 */
using System;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Media
{
    public interface IAsyncMediaResult : IMediaResult, IDisposable
    {
        Task<System.IO.Stream> GetStreamAsync();
    }
}
