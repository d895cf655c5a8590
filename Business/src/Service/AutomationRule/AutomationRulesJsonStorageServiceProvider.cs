/*
 * Provides automation rule storage for a project context and copies that storage into a project
 * zip archive. Each call builds a new JSON storage service through the factory, with a path
 * function that captures the context, so the user and project are read when the file is accessed.
 * Because each instance has its own semaphore, calls through different instances are not
 * serialized with one another. The archive entry holds the decrypted JSON.
 */
using Business.Context.Project;
using Business.Contract.Service.ContentEncryption;
using Business.Contract.Service.Project;
using Business.Service.Project;
using Common.Contract.Storage;
using Common.Extension;
using Data.RestApi.Contract.Service.AutomationRule;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Business.Service.AutomationRule
{
    internal class AutomationRulesJsonStorageServiceProvider : IProjectComponentArchiver
    {
        private readonly IContentEncryptionService _contentEncryptionService;

        private readonly IAutomationRuleStorageFilePathProvider _automationRuleStorageFilePathProvider;

        /// <summary>
        /// Receives the path function and returns a fresh storage service on each call.
        /// </summary>
        private readonly Func<Func<string>, AutomationRulesJsonStorageService> _jsonStorageServiceFactory;

        public AutomationRulesJsonStorageServiceProvider(IContentEncryptionService contentEncryptionService, IAutomationRuleStorageFilePathProvider automationRuleStorageFilePathProvider,
            Func<Func<string>, AutomationRulesJsonStorageService> jsonStorageServiceFactory)
        {
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));
            jsonStorageServiceFactory.AssertNotNull(nameof(jsonStorageServiceFactory));

            _contentEncryptionService = contentEncryptionService;
            _automationRuleStorageFilePathProvider = automationRuleStorageFilePathProvider;
            _jsonStorageServiceFactory = jsonStorageServiceFactory;
        }

        public IStorageService<IEnumerable<IAutomationRule>> GetStorageService(IProjectContext projectContext)
            => GetJsonStorageService(projectContext);

        public async Task ArchiveProjectComponentsAsync(IProjectContext projectContext, ZipOutputStream zipOutputStream,
            ResourceArchiveType resourceArchiveType = ResourceArchiveType.NotSynchronized, CancellationToken? cancellationToken = null)
        {
            string jsonfilePath = GetJsonStorageService(projectContext).JsonFilePath;

            // The entry takes only the file name, so it sits at the archive root.
            zipOutputStream.PutNextEntry(new ZipEntry(Path.GetFileName(jsonfilePath)));

            // The cache file must already exist; FileMode.Open throws otherwise. The content is
            // decrypted before copying, so the archive stores plain JSON.
            using (FileStream fs = File.Open(jsonfilePath, FileMode.Open, FileAccess.Read))
            using (Stream outputStream = _contentEncryptionService.CreateDecryptionOutputStreamAsync(fs).Result)
            {
                await outputStream.CopyToAsync(zipOutputStream);
            };
            // Called after the streams are disposed; it ends this entry so the archive can start a
            // new one.
            zipOutputStream.CloseEntry();

            return;
        }

        private AutomationRulesJsonStorageService GetJsonStorageService(IProjectContext projectContext)
        {
            projectContext.AssertNotNull(nameof(projectContext));

            // The lambda captures the context, so GetFilePath runs at each file operation rather
            // than here.
            return _jsonStorageServiceFactory(() => _automationRuleStorageFilePathProvider.GetFilePath(projectContext.User, projectContext.Project));
        }
    }
}
