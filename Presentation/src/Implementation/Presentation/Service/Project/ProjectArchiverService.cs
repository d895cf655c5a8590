/*
 * Archives a project into a zip file after the user confirms. While the work runs, the project
 * sits in an observable collection exposed read-only, so views can show that archiving is in
 * progress. The delegate supplies the target directory, which is created if missing, and the
 * business archive service writes a full archive into a timestamped file there. A success dialog
 * then lets the user open the archiving directory. On an error the exception is logged, the
 * project leaves the collection, and no dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Dialog;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Service.Project;

namespace Presentation.Implementation.Presentation.Service.Project
{
    public class ProjectArchiverService : IProjectArchiverService
    {
        private readonly ILogger _logger;
        private readonly IProjectArchiveService _businessProjectArchiveService;
        private readonly IProjectArchiverServiceDelegate _projectArchiverServiceDelegate;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;

        private readonly ObservableCollection<IProject> _projectsBeingArchived;
        /// <summary>
        /// Read-only view over the same collection, so consumers see adds and removals but cannot
        /// make them.
        /// </summary>
        private readonly ReadOnlyObservableCollection<IProject> _readOnlyProjectsBeingArchived;
        
        public ProjectArchiverService(
            ILogger logger,
            IProjectArchiveService businessProjectArchiveService,
            IProjectArchiverServiceDelegate projectArchiverServiceDelegate,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory)
        {
            logger.AssertNotNull(nameof(logger));
            businessProjectArchiveService.AssertNotNull(nameof(businessProjectArchiveService));
            projectArchiverServiceDelegate.AssertNotNull(nameof(projectArchiverServiceDelegate));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            
            _logger = logger;
            _businessProjectArchiveService = businessProjectArchiveService;
            _projectArchiverServiceDelegate = projectArchiverServiceDelegate;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;

            _projectsBeingArchived = new ObservableCollection<IProject>();
            _readOnlyProjectsBeingArchived = new ReadOnlyObservableCollection<IProject>(_projectsBeingArchived);
        }

        public ReadOnlyObservableCollection<IProject> ProjectsBeingArchived => _readOnlyProjectsBeingArchived;

        public async Task ArchiveProjectAsync(IProject project)
        {
            project.AssertNotNull(nameof(project));

            var areYouSureResult = await _dialogService.ShowAsync(
                _dialogConfigurationFactory.CreateAreYouSureConfirmationDialog(
                    message: Resources.i18n.Strings.ProjectArchiverConfirmationDialogMessage));
            // Any result other than the "ok" button, including no button at all, stops before any
            // state changes. The confirmation dialog is outside the try, so its exceptions reach
            // the caller.
            if (areYouSureResult.ButtonClicked?.Id != "ok") return;

            try
            {
                // The project is added before any I/O, so it counts as being archived for the
                // whole operation. Both the success path and the catch remove it again.
                _projectsBeingArchived.Add(project);
                
                var directoryPath = await _projectArchiverServiceDelegate.GetArchivingPathAsync();
                if (!Directory.Exists(directoryPath))
                {
                    // CreateDirectory also creates any missing parent directories.
                    Directory.CreateDirectory(directoryPath);
                }
                
                // The name is local time as year-month-day, two dashes and hour-minute-second,
                // then two dashes, the project id and a .zip extension. The day uses the d
                // specifier, so it has no leading zero.
                var fileName = $"{DateTime.Now.ToString("yyyy-MM-d--HH-mm-ss")}--{project.Id}.zip";
                
                var filePath = Path.Combine(directoryPath, fileName);
                
                // The stream is disposed before the success dialog, so the file is already closed
                // when the user is offered its directory.
                using (var stream = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    await _businessProjectArchiveService.ArchiveProject(project, stream, ResourceArchiveType.Full);
                }
                
                _projectsBeingArchived.Remove(project);
                
                var result = await _dialogService.ShowAsync(
                    new DialogConfiguration.Builder
                    {
                        Title = Resources.i18n.Strings.ProjectArchiverSuccessDialogTitle,
                        Message = Resources.i18n.Strings.ProjectArchiverSuccessDialogMessage,
                        Buttons = new List<DialogButton>
                        {
                            new DialogButton("ok")
                            {
                                Title = Resources.i18n.Strings.ButtonOkTitle,
                                IsEnabled = Observable.Return(true),
                                Style = DialogButton.DialogButtonStyle.Normal
                            },
                            new DialogButton("show")
                            {
                                Title = Resources.i18n.Strings.ProjectArchiverSuccessDialogShowFileButtonTitle,
                                IsEnabled = Observable.Return(true),
                                Style = DialogButton.DialogButtonStyle.Normal
                            }
                        },
                        IsDismissable = false,
                        Type = DialogConfiguration.DialogType.RequireAcknowledgement
                    }.Build());
                
                // Only the "show" button opens the directory, and the delegate receives the file
                // name rather than the full path.
                if (result.ButtonClicked?.Id != "show") return;

                await _projectArchiverServiceDelegate.ShowArchivingDirectoryAsync(fileName);
            }
            catch (Exception e)
            {
                _logger.Error(e);

                // If the failure came after the earlier removal, this Remove finds nothing and
                // returns false without throwing.
                _projectsBeingArchived.Remove(project);
            }
        }
    }
}
