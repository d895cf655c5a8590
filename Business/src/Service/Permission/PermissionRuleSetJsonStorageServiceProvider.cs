/*
 * Hands out per-project storage for the permission rule set and, as a project component archiver,
 * copies that stored file into a zip archive in decrypted form. Both uses go through
 * GetJsonStorageService, which gives the injected factory a path delegate built from the project
 * context's user and project.
 */
using System.IO;
using System.Threading.Tasks;
using Business.Context.Project;
using ICSharpCode.SharpZipLib.Zip;
using Common.Extension;
using Common.Contract.Storage;
using JetBrains.Annotations;
using Business.Service.Project;
using Business.Contract.Service.Project;
using Business.Contract.Service.ContentEncryption;

namespace Business.Service.Permission
{
    internal class PermissionRuleSetJsonStorageServiceProvider : IProjectComponentArchiver
    {
        private readonly   IContentEncryptionService          _contentEncryptionService;
        private readonly   IPermissionRuleStorageFilePathProvider          _permissionRuleStorageFilePathProvider;
        /// <summary>
        /// Builds a storage service from a path delegate, letting each project context get storage
        /// bound to its own file.
        /// </summary>
        private readonly System.Func<System.Func<string>, PermissionRuleSetJsonStorageService> _jsonStorageServiceFactory;

        public PermissionRuleSetJsonStorageServiceProvider(
            [NotNull] IContentEncryptionService                            contentEncryptionService,
            [NotNull] IPermissionRuleStorageFilePathProvider                            permissionRuleStorageFilePathProvider,
            [NotNull] System.Func<System.Func<string>, PermissionRuleSetJsonStorageService> jsonStorageServiceFactory
        )
        {
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));
            jsonStorageServiceFactory.AssertNotNull(nameof(jsonStorageServiceFactory));

            _contentEncryptionService = contentEncryptionService;
            _permissionRuleStorageFilePathProvider = permissionRuleStorageFilePathProvider;
            _jsonStorageServiceFactory = jsonStorageServiceFactory;
        }

        public IStorageService<Data.RestApi.Contract.Service.Permission.IPermissionRuleSet> GetStorageService(IProjectContext projectContext) => GetJsonStorageService(projectContext);

        #region IProjectComponentArchiver Members

        /// <summary>
        /// The entry is written as plain decrypted JSON, not in the encrypted form kept on disk.
        /// </summary>
        public async Task ArchiveProjectComponentsAsync(IProjectContext projectContext, ZipOutputStream zipOutputStream,
            ResourceArchiveType resourceArchiveType = ResourceArchiveType.NotSynchronized,
            System.Nullable<System.Threading.CancellationToken> cancellationToken = default
        )
        {
            var fileToArchivePath = GetJsonStorageService(projectContext).JsonFilePath;

            // Only the file name is kept as the entry name, for example permissionRule.cache.json,
            // so the directory structure is not reproduced in the archive.
            zipOutputStream.PutNextEntry(new ZipEntry(Path.GetFileName(fileToArchivePath)));

            using (var fs = File.Open(fileToArchivePath, FileMode.Open, FileAccess.Read))
            using (var outputStream = _contentEncryptionService.CreateDecryptionOutputStreamAsync(fs).Result)
            {
                await outputStream.CopyToAsync(zipOutputStream);
            }

            // Closing the entry finalizes it so the archive can accept the next component's entry.
            zipOutputStream.CloseEntry();
        }
        #endregion

        private PermissionRuleSetJsonStorageService GetJsonStorageService([NotNull] IProjectContext projectContext)
        {
            projectContext.AssertNotNull(nameof(projectContext));

            // The lambda captures the project context, so the user and project are read each time
            // the path is requested, not when the service is created.
            return _jsonStorageServiceFactory(() => _permissionRuleStorageFilePathProvider.GetFilePath(
                user    : projectContext.User,
                project : projectContext.Project
            ));
        }
    }
}
