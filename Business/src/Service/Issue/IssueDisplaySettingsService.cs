/*
 * Keeps a project's issue display flags in the project's Realm database and streams them to
 * observers. Reads and writes both go through the project context's realm service, and each uses
 * the first stored RealmIssueDisplaySettings object, copying the flags field by field.
 * ObserveIssueDisplaySettings emits the stored flags once, then each value later passed to
 * SetIssueDisplaySettingsAsync, which reaches it through a subject shared by all observers of this
 * instance. A set call publishes its value only after the realm write has finished.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Service.Issue;
using Business.Context.Project;
using Business.Extension.Context;
using Common.Extension;
using Data.RealmDatabase.Model.UserInterface;
using Realms;

namespace Business.Service.Issue
{
    internal class IssueDisplaySettingsService : IIssueDisplaySettingsService
    {
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        /// <summary>
        /// This is a plain subject, not a replaying one, so a subscriber receives only values set
        /// after it subscribes. Its first value comes from the database read instead.
        /// </summary>
        private readonly ISubject<IssueDisplaySettings> _settingsSubject;

        public IssueDisplaySettingsService(
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider)
        {
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _settingsSubject = new Subject<IssueDisplaySettings>();
        }

        public IObservable<IssueDisplaySettings> ObserveIssueDisplaySettings()
        {
            // The read task starts when this method is called, not when the result is subscribed
            // to. Its single value is merged with later values from the subject, and the merged
            // stream does not complete on its own because nothing in this class completes the
            // subject.
            return GetIssueDisplaySettingsAsync().ToObservable().Merge(_settingsSubject);
        }

        public async Task SetIssueDisplaySettingsAsync(IssueDisplaySettings displaySettings)
        {
            // The project context is resolved on every call, so the write goes to whichever
            // project the provider returns at that moment.
            await _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // The first stored settings object is updated in place and no new object is added,
                // so one must already exist.
                var realmIssueDisplaySettings = realm.All<RealmIssueDisplaySettings>().FirstOrDefault();
                // The flags and the modified date all change inside one write transaction.
                realm.Write(() =>
                {
                    realmIssueDisplaySettings.LastModifiedDate = DateTimeOffset.Now;
                    realmIssueDisplaySettings.ShowDrawingTitle = displaySettings.ShowDrawingTitle;
                    realmIssueDisplaySettings.ShowIssueClientId = displaySettings.ShowIssueClientId;
                    realmIssueDisplaySettings.ShowIssueCreatedBy = displaySettings.ShowIssueCreatedBy;
                    realmIssueDisplaySettings.ShowIssueCreatedDate = displaySettings.ShowIssueCreatedDate;
                    realmIssueDisplaySettings.ShowIssueReceivedDate = displaySettings.ShowIssueReceivedDate;
                    realmIssueDisplaySettings.ShowIssueDocumentCount = displaySettings.ShowIssueDocumentCount;
                    realmIssueDisplaySettings.ShowIssueItemCount = displaySettings.ShowIssueItemCount;
                    realmIssueDisplaySettings.ShowIssueLabel = displaySettings.ShowIssueLabel;
                    realmIssueDisplaySettings.ShowIssuePercentage = displaySettings.ShowIssuePercentage;
                    realmIssueDisplaySettings.ShowIssueStatus = displaySettings.ShowIssueStatus;
                    realmIssueDisplaySettings.ShowIssueSubtitle = displaySettings.ShowIssueSubtitle;
                    realmIssueDisplaySettings.ShowIssueThumbnail = displaySettings.ShowIssueThumbnail;
                    realmIssueDisplaySettings.ShowIssueTitle = displaySettings.ShowIssueTitle;
                    realmIssueDisplaySettings.ShowLocationTitle = displaySettings.ShowLocationTitle;
                });
            });

            // This line runs only after the awaited realm write has completed. If the write
            // throws, nothing is published. Observers receive the caller's own object, not a copy
            // read back from the database.
            _settingsSubject.OnNext(displaySettings);
        }

        /// <summary>
        /// Copies the stored flags into a new IssueDisplaySettings inside the realm-thread
        /// callback. LastModifiedDate is not carried over.
        /// </summary>
        private Task<IssueDisplaySettings> GetIssueDisplaySettingsAsync()
        {
            return _projectContextProvider
                .GetProjectContext(_businessContextManager)
                .ProjectRealmService
                .ExecuteInRealmThreadAsync(realm =>
                {
                    var realmIssueDisplaySettings = realm.All<RealmIssueDisplaySettings>().FirstOrDefault();

                    return new IssueDisplaySettings
                    {
                        ShowDrawingTitle = realmIssueDisplaySettings.ShowDrawingTitle,
                        ShowIssueClientId = realmIssueDisplaySettings.ShowIssueClientId,
                        ShowIssueCreatedBy = realmIssueDisplaySettings.ShowIssueCreatedBy,
                        ShowIssueCreatedDate = realmIssueDisplaySettings.ShowIssueCreatedDate,
                        ShowIssueReceivedDate = realmIssueDisplaySettings.ShowIssueReceivedDate,
                        ShowIssueDocumentCount = realmIssueDisplaySettings.ShowIssueDocumentCount,
                        ShowIssueItemCount = realmIssueDisplaySettings.ShowIssueItemCount,
                        ShowIssueLabel = realmIssueDisplaySettings.ShowIssueLabel,
                        ShowIssuePercentage = realmIssueDisplaySettings.ShowIssuePercentage,
                        ShowIssueStatus = realmIssueDisplaySettings.ShowIssueStatus,
                        ShowIssueSubtitle = realmIssueDisplaySettings.ShowIssueSubtitle,
                        ShowIssueThumbnail = realmIssueDisplaySettings.ShowIssueThumbnail,
                        ShowIssueTitle = realmIssueDisplaySettings.ShowIssueTitle,
                        ShowLocationTitle = realmIssueDisplaySettings.ShowLocationTitle
                    };
                });
        }
    }
}
