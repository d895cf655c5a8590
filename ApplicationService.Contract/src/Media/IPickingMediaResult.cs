/*
 * A media result from the library that also carries a name.
 */
using System;

namespace ApplicationService.Contract.Media
{
    public interface IPickingMediaResult : IMediaResult, IDisposable
    {
        string Name { get; }
    }
}
