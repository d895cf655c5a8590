/*
 * A disposable media item: its kind, its file format, a nullable length, and a synchronous stream
 * accessor.
 */
using Common.Contract;
using System;
using System.IO;

namespace ApplicationService.Contract.Media
{
    public interface IMediaResult : IDisposable
    {
        MediaType MediaType { get; }

        FileFormatType FileFormatType { get; }

        long? Length { get; }

        Stream GetStream();
    }
}
