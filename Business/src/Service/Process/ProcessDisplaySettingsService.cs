/*
 * Reads and writes the per-project process and form display flags kept in a single Realm record,
 * and broadcasts changes to observers. An observer gets the stored settings read through the
 * project Realm service, plus every settings object later saved through this same instance. Saving
 * copies the nested form flags into the flat Realm record and stamps its modification time. Only
 * after that write finishes is the saved object pushed to the shared subject. Both paths resolve
 * the project context at call time, so they act on whichever project is current then.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Common.Extension;
using Business.Context.Project;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Extension.Context;
using System.Linq;
using Data.RealmDatabase.Model.UserInterface;
using System.Reactive.Threading.Tasks;

namespace Business.Service.Process
{
    internal class ProcessDisplaySettingsService : Contract.Service.Process.IProcessDisplaySettingsService
    {
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;

        /// <summary>
        /// Shared between the writer and all observers: SetProcessDisplaySettingsAsync pushes into
        /// it and ObserveProcessDisplaySettings merges it in. As a plain subject it keeps no last
        /// value, so an observer that subscribes after a save does not get that save from here and
        /// relies on the Realm read instead.
        /// </summary>
        private readonly ISubject<Contract.Service.Process.ProcessDisplaySettings> _settingsSubject;

        public ProcessDisplaySettingsService(
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider)
        {
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));

            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;

            _settingsSubject = new Subject<Contract.Service.Process.ProcessDisplaySettings>();
        }

        public IObservable<Contract.Service.Process.ProcessDisplaySettings> ObserveProcessDisplaySettings()
        {
            // GetProcessDisplaySettingsAsync is called right here, not on subscription, so the
            // Realm read starts as soon as this method is called and yields a single snapshot.
            var currentDisplaySettings = GetProcessDisplaySettingsAsync().ToObservable();

            // The merged stream carries the stored snapshot plus one value per later save; it does
            // not complete on its own, because the subject is never completed.
            return Observable.Merge(currentDisplaySettings, _settingsSubject);
        }

        public async Task SetProcessDisplaySettingsAsync(Contract.Service.Process.ProcessDisplaySettings displaySettings)
        {
            // The context is looked up on each call, so settings are written to the project that
            // is current when saving starts.
            var projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);

            await projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // Expects the settings record to exist already: this method only updates the first
                // record and never creates one, so with an empty table the write fails and no
                // notification is sent.
                var displaySettingsRealmEntity = realm.All<RealmProcessDisplaySettings>().FirstOrDefault();
                realm.Write(() =>
                {
                    // Stamped on every save, even when no flag changed.
                    displaySettingsRealmEntity.LastModifiedDate = DateTimeOffset.Now;

                    displaySettingsRealmEntity.ShowDrawingTitle = displaySettings.ShowDrawingTitle;

                    displaySettingsRealmEntity.ShowProcessClientId = displaySettings.ShowProcessClientId;
                    displaySettingsRealmEntity.ShowProcessCreatedBy = displaySettings.ShowProcessCreatedBy;
                    displaySettingsRealmEntity.ShowProcessCreatedDate = displaySettings.ShowProcessCreatedDate;
                    displaySettingsRealmEntity.ShowProcessReceivedDate = displaySettings.ShowProcessReceivedDate;
                    displaySettingsRealmEntity.ShowProcessDocumentCount = displaySettings.ShowProcessDocumentCount;
                    displaySettingsRealmEntity.ShowProcessItemCount = displaySettings.ShowProcessItemCount;
                    displaySettingsRealmEntity.ShowProcessPercentage = displaySettings.ShowProcessPercentage;
                    displaySettingsRealmEntity.ShowProcessStatus = displaySettings.ShowProcessStatus;
                    displaySettingsRealmEntity.ShowProcessTitle = displaySettings.ShowProcessTitle;
                    displaySettingsRealmEntity.ShowProcessSubtitle = displaySettings.ShowProcessSubtitle;
                    displaySettingsRealmEntity.ShowProcessLabel = displaySettings.ShowProcessLabel;
                    displaySettingsRealmEntity.ShowProcessThumbnail = displaySettings.ShowProcessThumbnail;
                    displaySettingsRealmEntity.ShowLocationTitle = displaySettings.ShowLocationTitle;

                    // The form flags travel in a nested object but are stored as flat columns on
                    // the same record, so FormDisplaySettings must be set on the argument.
                    var formDisplaySettings = displaySettings.FormDisplaySettings;

                    displaySettingsRealmEntity.ShowFormCreatedBy = formDisplaySettings.ShowFormCreatedBy;
                    displaySettingsRealmEntity.ShowFormCreatedDate = formDisplaySettings.ShowFormCreatedDate;
                    displaySettingsRealmEntity.ShowFormReceivedDate = formDisplaySettings.ShowFormReceivedDate;
                    displaySettingsRealmEntity.ShowFormDocumentCount = formDisplaySettings.ShowFormDocumentCount;
                    displaySettingsRealmEntity.ShowFormItemCount = formDisplaySettings.ShowFormItemCount;
                    displaySettingsRealmEntity.ShowFormPercentage = formDisplaySettings.ShowFormPercentage;
                    displaySettingsRealmEntity.ShowFormStatus = formDisplaySettings.ShowFormStatus;
                    displaySettingsRealmEntity.ShowFormTemplateTitle = formDisplaySettings.ShowFormTemplateTitle;
                    displaySettingsRealmEntity.ShowFormThumbnail = formDisplaySettings.ShowFormThumbnail;
                });
            });

            // Runs only after the awaited write completes; if the Realm call throws, the exception
            // propagates and observers are not told about settings that were never stored. The
            // object passed in is emitted as is, not a fresh read.
            _settingsSubject.OnNext(displaySettings);
        }

        private Task<Contract.Service.Process.ProcessDisplaySettings> GetProcessDisplaySettingsAsync()
        {
            var projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);

            return projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // Reads the same first record that saves update, and copies its values into a
                // contract object inside the Realm callback so the result holds no reference to
                // the Realm object.
                var displaySettings = realm.All<RealmProcessDisplaySettings>().FirstOrDefault();

                // Mirrors the mapping in SetProcessDisplaySettingsAsync in reverse; a flag added
                // to one side must be added to the other or it will not round-trip.
                var dto = new Contract.Service.Process.ProcessDisplaySettings
                {
                    ShowDrawingTitle = displaySettings.ShowDrawingTitle,

                    ShowProcessClientId = displaySettings.ShowProcessClientId,
                    ShowProcessCreatedBy = displaySettings.ShowProcessCreatedBy,
                    ShowProcessCreatedDate = displaySettings.ShowProcessCreatedDate,
                    ShowProcessReceivedDate = displaySettings.ShowProcessReceivedDate,
                    ShowProcessDocumentCount = displaySettings.ShowProcessDocumentCount,
                    ShowProcessItemCount = displaySettings.ShowProcessItemCount,
                    ShowProcessPercentage = displaySettings.ShowProcessPercentage,
                    ShowProcessStatus = displaySettings.ShowProcessStatus,
                    ShowProcessTitle = displaySettings.ShowProcessTitle,
                    ShowProcessSubtitle = displaySettings.ShowProcessSubtitle,
                    ShowProcessLabel = displaySettings.ShowProcessLabel,
                    ShowProcessThumbnail = displaySettings.ShowProcessThumbnail,
                    ShowLocationTitle = displaySettings.ShowLocationTitle,

                    FormDisplaySettings = new Contract.Service.Process.FormDisplaySettings
                    {
                        ShowFormCreatedBy = displaySettings.ShowFormCreatedBy,
                        ShowFormCreatedDate = displaySettings.ShowFormCreatedDate,
                        ShowFormReceivedDate = displaySettings.ShowFormReceivedDate,
                        ShowFormDocumentCount = displaySettings.ShowFormDocumentCount,
                        ShowFormItemCount = displaySettings.ShowFormItemCount,
                        ShowFormPercentage = displaySettings.ShowFormPercentage,
                        ShowFormStatus = displaySettings.ShowFormStatus,
                        ShowFormTemplateTitle = displaySettings.ShowFormTemplateTitle,
                        ShowFormThumbnail = displaySettings.ShowFormThumbnail
                    }
                };

                return dto;
            });
        }
    }
}
