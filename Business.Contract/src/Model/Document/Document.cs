/*
 * Document entity with a name, size, format and dates; ReceivedDate and SyncedDate are nullable,
 * unlike CreatedDate and LastModifiedDate. IDocumentFromRepository adds a path plus folder and
 * hidden flags.
 */
using System;
using Common.Contract;

namespace Business.Contract.Model.Document
{
    public interface IDocument : IEntity, ICreatedByUserEntity, ICreatedByTeamEntity
    {
        String Name { get; }
        /// <summary>
        /// FileSize is an Int32, so its largest value is Int32.MaxValue.
        /// </summary>
        Int32 FileSize { get; }
        FileFormatType FileFormat { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset LastModifiedDate { get; }
        DateTimeOffset? ReceivedDate { get; }
        DateTimeOffset? SyncedDate { get; }
    }

    public interface IDocumentFromRepository : IDocument
    {
        String Path { get; }
        Boolean IsFolder { get; }
        Boolean IsHidden { get; }
    }
}
