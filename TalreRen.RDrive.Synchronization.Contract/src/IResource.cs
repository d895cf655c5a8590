/*
 * Describes a resource. Its Stream is Lazy, so the stream is created only when Value is first
 * read.
 */
using System;
using System.IO;

namespace TalreRen.RDrive.Synchronization.Contract
{
    public interface IResource
    {
        string Id { get; }
        ResourceType ResourceType { get; }
        string MimeType { get; }
        Lazy<Stream> Stream { get; }
        ulong Length { get;  }
    }
}
