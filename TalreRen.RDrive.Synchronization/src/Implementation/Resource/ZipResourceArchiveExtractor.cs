/*
 * Extracts every file entry of a zip archive into temporary storage and returns one resource per
 * file. The resource type comes from the entry's directory name and the MIME type from its file
 * name. Files are written to disk during the call, under a folder named from the local time,
 * project code and session id. Each resource opens its file only when its Lazy stream is first
 * read.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Converter.EnumConverter;
using TalreRen.RDrive.Synchronization.Contract.Resource;
using TalreRen.RDrive.Synchronization.Contract.Storage;
using TalreRen.RDrive.Synchronization.Extension;
using MimeMapping;

namespace TalreRen.RDrive.Synchronization.Implementation.Resource
{
    internal class ZipResourceArchiveExtractor : IResourceArchiveExtractor
    {
        /// <summary>
        /// Used only as the prefix of the per-call temporary folder name.
        /// </summary>
        private const string _datetime_format = "yyyy-dd-M--HH-mm-ss";
        private readonly IEnumConverter<ResourceType> _resourceTypeEnumConverter;
        private readonly ITemporaryFileStorageService _temporaryFileStorageService;

        public ZipResourceArchiveExtractor(
            IEnumConverter<ResourceType> resourceTypeEnumConverter,
            ITemporaryFileStorageService temporaryFileStorageService)
        {
            _ = resourceTypeEnumConverter.AssertNotNull(nameof(resourceTypeEnumConverter));
            _ = temporaryFileStorageService.AssertNotNull(nameof(temporaryFileStorageService));

            _resourceTypeEnumConverter = resourceTypeEnumConverter;
            _temporaryFileStorageService = temporaryFileStorageService;
        }

        public Task<global::System.Collections.Generic.IEnumerable<IResource>> ExtractResourcesAsync(
            IProject project,
            ISynchronizationSession synchronizationSession,
            Stream archiveStream,
            CancellationToken cancellationToken)
        {
            _ = project.AssertNotNull(nameof(project));
            _ = synchronizationSession.AssertNotNull(nameof(synchronizationSession));
            _ = archiveStream.AssertNotNull(nameof(archiveStream));

            // The archive is disposed when this block ends. ToList forces every entry to be
            // extracted first; a deferred query would otherwise run against a closed archive.
            using (var archive = new ZipArchive(archiveStream, ZipArchiveMode.Read))
            {
                var entries = archive.Entries;
                var tempRootDir = DateTime.Now.ToString(_datetime_format) + "_" + project.Code + "_" + synchronizationSession.Id;

                // Entries with an empty Name are directory entries and are skipped. All the work
                // is synchronous, and the result is wrapped in a completed task.
                return Task.FromResult(entries.Where((e) => !string.IsNullOrEmpty(e.Name)).Select((e) => ExtractEntyAndCreateResource(tempRootDir, e)).ToList().AsEnumerable());
            }
        }

        private IResource ExtractEntyAndCreateResource(string tempRootDir, ZipArchiveEntry resourceEntry)
        {
            var name = resourceEntry.Name;
            var dirName = Path.GetDirectoryName(resourceEntry.FullName);
            // For an entry "images/logo.png" the converter receives "images".
            var resourceType = _resourceTypeEnumConverter.FromString(dirName);
            var mimeType = MimeUtility.GetMimeMapping(name);

            // The check runs before anything is written, so a rejected entry leaves no file for
            // itself. Entries extracted earlier stay on disk.
            if (!IsContainedRelativePath(resourceEntry.FullName))
                throw new InvalidDataException($"Archive entry '{resourceEntry.FullName}' points outside of the extraction folder.");

            // The entry's full relative path is nested under the per-call folder, and the storage
            // service maps that to an actual file path.
            var extractedFilePath = _temporaryFileStorageService.GetTemporaryFilePath(Path.Combine(tempRootDir, resourceEntry.FullName));

            // Without the overwrite flag this throws if the target file already exists.
            resourceEntry.ExtractToFile(extractedFilePath);

            return new ArchiveResource()
            {
                Id = Path.GetFileNameWithoutExtension(name),
                ResourceType = resourceType,
                MimeType = mimeType,
                Stream = new Lazy<Stream>(() =>
                {
                    return File.OpenRead(extractedFilePath);
                }),
                Length = (ulong)resourceEntry.Length
            };
        }

        /// <summary>
        /// Rejects empty, rooted or colon-containing paths and any path with a ".." segment,
        /// whether separated by slash or backslash. For example, "img/../x.png" fails, while
        /// "img/x.png" passes.
        /// </summary>
        private static bool IsContainedRelativePath(string entryPath)
        {
            if (string.IsNullOrEmpty(entryPath) || Path.IsPathRooted(entryPath) || entryPath.IndexOf(':') >= 0)
                return false;

            return entryPath
                .Split(new[] { '/', '\\' })
                .All(segment => segment != "..");
        }

        /// <summary>
        /// A plain property holder returned as IResource.
        /// </summary>
        private class ArchiveResource : IResource
        {
            public string Id { get; set; } = default!;
            public ResourceType ResourceType { get; set; } = default!;
            public string MimeType { get; set; } = default!;
            public Lazy<Stream> Stream { get; set; } = default!;
            public ulong Length { get; set; }
        }
    }
}
