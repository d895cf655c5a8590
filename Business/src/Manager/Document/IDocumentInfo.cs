/*
 * Describes a stored document: its id, an optional synced date, its downloaded date, its file
 * format, and a factory that opens its content stream.
 */
using System;
using System.IO;
using Common.Contract;

namespace Business.Manager.Document
{
    internal interface IDocumentInfo
    {
        string       DocumentId            { get; }

        DateTimeOffset? DocumentSyncedDate { get; }
        DateTimeOffset  DocumentDownloadedDate { get; }


        FileFormatType FileFormatType       { get; }

        Func<Stream> DocumentStream       { get; }
    }
}
