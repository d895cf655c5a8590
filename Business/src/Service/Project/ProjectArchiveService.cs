/*
 * Writes a project into a password-protected zip stream by handing one shared ZipOutputStream to
 * each injected component archiver in turn. ArchiveProject runs on the thread pool and resolves
 * the project context for the current user. It then sets the zip password from the provider and
 * awaits each archiver one after another, checking the cancellation token before and between them.
 * A final zip comment records the creation time and the encrypted form of the password.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project;
using Common.Contract.Logger;
using Common.Extension;
using ICSharpCode.SharpZipLib.Zip;

namespace Business.Service.Project
{
    /// <summary>
    /// Encapsulates components capable of archiving a project.
    /// </summary>
    internal class ProjectArchiveService : IProjectArchiveService
    {
        private readonly ILogger _logger;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IProjectArchivePasswordProvider _projectArchivePasswordProvider;
        private readonly IProjectArchivePasswordEncryptor _projectArchivePasswordEncryptor;
        private readonly IEnumerable<IProjectComponentArchiver> _projectComponentArchivers;

        /// <summary>
        /// Instantiates the project archive service.
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="businessContextManager"></param>
        /// <param name="projectContextProvider"></param>
        /// <param name="projectArchivePasswordProvider"></param>
        /// <param name="projectArchivePasswordEncryptor"></param>
        /// <param name="projectComponentArchivers"></param>
        public ProjectArchiveService(ILogger logger, IBusinessContextManager businessContextManager, IProjectContextProvider projectContextProvider, IProjectArchivePasswordProvider projectArchivePasswordProvider, IProjectArchivePasswordEncryptor projectArchivePasswordEncryptor, IEnumerable<IProjectComponentArchiver> projectComponentArchivers = null)
        {
            // Only the logger is checked here; the other dependencies are stored as given.
            logger.AssertNotNull(nameof(logger));

            _logger = logger;
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _projectArchivePasswordProvider = projectArchivePasswordProvider;
            _projectArchivePasswordEncryptor = projectArchivePasswordEncryptor;
            // A missing archiver list becomes empty, so the archive then holds only the comment.
            _projectComponentArchivers = projectComponentArchivers ?? Enumerable.Empty<IProjectComponentArchiver>();
        }

        /// <summary>
        /// Archives the given project to the given stream, minus any resources as indicated by the resource archive type.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="outputStream"></param>
        /// <param name="resourceArchiveType"></param>
        /// <returns></returns>
        public Task ArchiveProject(IProject project, Stream outputStream, ResourceArchiveType resourceArchiveType = ResourceArchiveType.NotSynchronized, CancellationToken? cancellationToken = null)
        {
            return Task.Run(async () =>
            {
                var user = _businessContextManager.CurrentUser;

                var projectContext = _projectContextProvider.GetProjectContext(user, project);

                // A null token falls back to None, so the later checks never throw in that case.
                var ct = cancellationToken ?? CancellationToken.None;
                ct.ThrowIfCancellationRequested();

                // Disposing the zip stream finishes the archive and, with SharpZipLib defaults,
                // closes the output stream too.
                using (var zipOutputStream = new ZipOutputStream(outputStream))
                {
                    var password = _projectArchivePasswordProvider.ProjectArchivePassword;

                    var encryptedArchivePassword = _projectArchivePasswordEncryptor.Encrypt(password);

                    // The plain password is masked in the trace, while the encrypted text is
                    // logged in full.
                    _logger.Trace("Archive password : ***");
                    _logger.Trace("Archive ecrypted password : " + encryptedArchivePassword);

                    // Set before any archiver adds entries, so every entry written afterwards is
                    // encrypted with this password.
                    zipOutputStream.Password = password;

                    foreach (var archiver in _projectComponentArchivers)
                    {
                        ct.ThrowIfCancellationRequested();
                        // Archivers run one after another in enumeration order, because they all
                        // write to the single shared zip stream.
                        await archiver.ArchiveProjectComponentsAsync(projectContext, zipOutputStream, resourceArchiveType, ct);
                    }

                    ct.ThrowIfCancellationRequested();
                    // The comment is set last, after all entries, and uses the local clock in
                    // general date-time format.
                    zipOutputStream.SetComment("This zip was created at " + DateTime.Now.ToString("G") + "\n" + $"Password used: '{encryptedArchivePassword}'");
                }
            });
        }
    }
}
