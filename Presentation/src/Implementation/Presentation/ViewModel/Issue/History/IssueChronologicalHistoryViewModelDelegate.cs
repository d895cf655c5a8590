/*
 * Turns an issue's history snapshots into a flat list of display rows for a chronological history
 * view, and keeps the user's view settings for that list. BuildChronologicalItemHistoryViewModels
 * walks each snapshot's changes. It emits one row per status change and groups each run of
 * consecutive field changes into one row, whose entries are ordered by the field template's sort
 * value. The per-type Create methods build those entries and attach commands that open hyperlinks,
 * link fields or an image preview. Settings flow through one BehaviorSubject: ObserveSettings
 * restores them from project preference storage as JSON before handing out the subject, and
 * TryChangeSettings saves first and only then pushes the new value into it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Input;
using ApplicationService.Contract.Navigation;
using Business.Contract.Extension.Model.Common;
using Business.Contract.Extension.Model.Issue;
using Business.Contract.Model.Common;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Resource;
using Business.Contract.Service.ItemHistory;
using Business.Contract.Service.Project;
using Common.Contract.Logger;
using Common.Contract.Storage;
using Common.Extension;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Presentation.Contract.Context;
using Presentation.Contract.Converter.RecordDateLabel;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Formatter.CreatedBy;
using Presentation.Contract.Service.Hyperlink;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.Extension;
using Presentation.Extension.Converter.RecordDateLabel;
using Presentation.Extension.Entity.Common;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.DocumentPreview;
using Presentation.ViewModel.Issue.History;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.Resource;
using ReactiveUI;
using PassFailNa = Presentation.ViewModel.Common.PassFailNa;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.History
{
    public class IssueChronologicalHistoryViewModelDelegate : IIssueChronologicalHistoryViewModelDelegate
    {
        /// <summary>
        /// The key is a constant, so every issue reads and writes the same stored settings entry.
        /// Changing its text makes previously saved settings unreachable, and the defaults apply
        /// again.
        /// </summary>
        private const string _issueChronologicalHistoryVSettingsPreferenceStorageKey = "IssueChronologicalHistoryVSettingsPreferenceStorageKey";

        /// <summary>
        /// Common base for the rows the build method returns; it fixes the author text and date
        /// label that every history row shows.
        /// </summary>
        private abstract class BaseChronologicalItemHistoryViewModel : IChronologicalItemHistoryViewModel
        {
            protected BaseChronologicalItemHistoryViewModel(string createdBy, RecordDateLabel date)
            {
                CreatedBy = createdBy;
                Date = date;
            }

            public string CreatedBy { get; }
            public RecordDateLabel Date { get; }
        }

        /// <summary>
        /// One row per status change. Its date comes from the status history record itself, unlike
        /// field groups, whose date is derived from the whole snapshot.
        /// </summary>
        private class StatusChangeChronologicalItemHistoryViewModel : BaseChronologicalItemHistoryViewModel, IStatusChangeChronologicalItemHistoryViewModel
        {
            public StatusChangeChronologicalItemHistoryViewModel(string createdBy, RecordDateLabel date, StatusLabel status, string note, ICommand selectHyperlinkCommand) : base(createdBy, date)
            {
                Status = status;
                Note = note;
                SelectHyperlinkCommand = selectHyperlinkCommand;
            }

            public StatusLabel Status { get; }
            public string Note { get; }
            public ICommand SelectHyperlinkCommand { get; }
        }

        /// <summary>
        /// Collects the field changes of one run of consecutive field changes within a snapshot.
        /// Entries are kept in a SortedList keyed by the field template's sort value, so
        /// FieldChanges yields them in template order, not in the order the changes arrived.
        /// </summary>
        private class FieldChangesChronologicalItemHistoryViewModel : BaseChronologicalItemHistoryViewModel, IFieldChangesChronologicalItemHistoryViewModel
        {
            private readonly SortedList<int, IFieldChangeViewModel> _fieldChanges;
            private readonly Lazy<bool> _lazyIsSynchronized;

            public FieldChangesChronologicalItemHistoryViewModel(string createdBy, RecordDateLabel date, StatusLabel status) : base(createdBy, date)
            {
                Status = status;
                _fieldChanges = new SortedList<int, IFieldChangeViewModel>();
            }

            public StatusLabel Status { get; }

            public IEnumerable<IFieldChangeViewModel> FieldChanges => _fieldChanges.Select(c => c.Value);

            /// <summary>
            /// SortedList.Add throws ArgumentException for a key already present, so two entries in
            /// the same group must not share a sort value.
            /// </summary>
            public void AddFieldChange(BaseFieldChangeViewModel fieldChangeViewModel)
            {
                _fieldChanges.Add(fieldChangeViewModel.Sort, fieldChangeViewModel);
            }
        }

        /// <summary>
        /// Base for one field entry inside a group. Sort reads the template's field box sort value
        /// and is the key the owning group sorts by.
        /// </summary>
        private abstract class BaseFieldChangeViewModel : IFieldChangeViewModel
        {
            private readonly IIssueFieldTemplate _issueFieldTemplate;

            protected BaseFieldChangeViewModel(IIssueFieldTemplate issueFieldTemplate, bool isSynchronized, ICommand actionCommand)
            {
                _issueFieldTemplate = issueFieldTemplate;
                IsSynchronized = isSynchronized;
                ActionCommand = actionCommand;
            }

            public string FieldTemplateProperty => _issueFieldTemplate.Property;
            public int Sort => _issueFieldTemplate.FieldBox.Sort;

            public bool IsSynchronized { get; }
            public ICommand ActionCommand { get; }
        }

        /// <summary>
        /// Carries the raw text value. Its hyperlink command receives a link string from the view
        /// and opens it through SelectHyperlinkAsync.
        /// </summary>
        private class TextFieldChangeViewModel : BaseFieldChangeViewModel, ITextValueFieldChangeViewModel
        {
            public TextFieldChangeViewModel(IIssueFieldTemplate issueFieldTemplate, bool isSynchronized, string value, ICommand selectHyperlinkCommand, ICommand actionCommand = null) : base(issueFieldTemplate, isSynchronized, actionCommand)
            {
                Value = value;
                SelectHyperlinkCommand = selectHyperlinkCommand;
            }

            public string Value { get; }
            public ICommand SelectHyperlinkCommand { get; }
        }

        private class CheckboxFieldChangeViewModel : BaseFieldChangeViewModel, ICheckboxValueFieldChangeViewModel
        {
            public CheckboxFieldChangeViewModel(IIssueFieldTemplate issueFieldTemplate, bool isSynchronized, bool isChecked, ICommand actionCommand = null) : base(issueFieldTemplate, isSynchronized, actionCommand)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }

        private class PassFailNaFieldChangeViewModel : BaseFieldChangeViewModel, IPassFailNaValueFieldChangeViewModel
        {
            public PassFailNaFieldChangeViewModel(IIssueFieldTemplate issueFieldTemplate, bool isSynchronized, PassFailNa value, ICommand actionCommand = null) : base(issueFieldTemplate, isSynchronized, actionCommand)
            {
                Value = value;
            }

            public PassFailNa Value { get; }
        }

        /// <summary>
        /// Resource is null when the image history has no value, and ActionCommand is then null as
        /// well.
        /// </summary>
        private class ImageFieldChangeViewModel : BaseFieldChangeViewModel, IResourceValueFieldChangeViewModel
        {
            public ImageFieldChangeViewModel(IIssueFieldTemplate issueFieldTemplate, bool isSynchronized, IResourceViewModel resource, ICommand actionCommand = null) : base(issueFieldTemplate, isSynchronized, actionCommand)
            {
                Resource = resource;
            }

            public IResourceViewModel Resource { get; }
        }

        /// <summary>
        /// Storage shape of the settings. StringEnumConverter writes both enums by member name, so
        /// stored JSON depends on the member names rather than their numeric values.
        /// </summary>
        private class ChronologicalHistorySettingsJsonWrapper
        {
            [JsonProperty(nameof(SnapshotMode))]
            [JsonConverter(typeof(StringEnumConverter))]
            public SnapshotMode SnapshotMode { get; set; }

            [JsonProperty(nameof(SnapshotOrder))]
            [JsonConverter(typeof(StringEnumConverter))]
            public SnapshotOrder SnapshotOrder { get; set; }

            public ChronologicalHistorySettings ToChronologicalHistorySettings()
            {
                return new ChronologicalHistorySettings(SnapshotMode, SnapshotOrder);
            }

            public static ChronologicalHistorySettingsJsonWrapper From(ChronologicalHistorySettings controlSettings)
            {
                return new ChronologicalHistorySettingsJsonWrapper {SnapshotMode = controlSettings.SnapshotMode, SnapshotOrder = controlSettings.SnapshotOrder};
            }
        }

        /// <summary>
        /// Shared by every subscriber of ObserveSettings. Restores and saves both push into it, so
        /// each new value reaches all current subscribers.
        /// </summary>
        private readonly BehaviorSubject<ChronologicalHistorySettings> _settingsSubject;

        private readonly ILogger _logger;
        private readonly IEventTracker _eventTracker;
        private readonly IErrorTracker _errorTracker;
        private readonly IProjectPreferenceStorageService _projectPreferenceStorageService;
        private readonly INavigationService _navigationService;
        private readonly IHyperlinkService _hyperlinkService;
        private readonly ICreatedByFormatter _createdByFormatter;
        private readonly IRecordDateLabelConverter<RecordDateLabel> _recordDateLabelConverter;
        private readonly Func<IResource, ResourceViewModel> _resourceViewModelFactory;
        private readonly Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> _documentPreviewViewModelFactory;
        private readonly Func<IIssue, IIssueFieldTemplate, IObservable<IIssueFieldHistory>, IObservable<bool>, LinkFieldWrapper> _linkFieldWrapperFactory;

        private readonly ILinkFieldService<LinkFieldWrapper> _linkFieldService;

        /// <summary>
        /// Each dependency is checked with AssertNotNull before any field is assigned.
        /// </summary>
        public IssueChronologicalHistoryViewModelDelegate(
            ILogger logger,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IProjectPreferenceStorageService projectPreferenceStorageService,
            INavigationService navigationService,
            IHyperlinkService hyperlinkService,
            ICreatedByFormatter createdByFormatter,
            IRecordDateLabelConverter<RecordDateLabel> recordDateLabelConverter,
            Func<IResource, ResourceViewModel> resourceViewModelFactory,
            Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> documentPreviewViewModelFactory,
            Func<IIssue, IIssueFieldTemplate, IObservable<IIssueFieldHistory>, IObservable<bool>, LinkFieldWrapper> linkFieldWrapperFactory,
            ILinkFieldService<LinkFieldWrapper> linkFieldService)
        {
            logger.AssertNotNull(nameof(logger));
            eventTracker.AssertNotNull(nameof(eventTracker));
            errorTracker.AssertNotNull(nameof(errorTracker));
            projectPreferenceStorageService.AssertNotNull(nameof(projectPreferenceStorageService));
            navigationService.AssertNotNull(nameof(navigationService));
            hyperlinkService.AssertNotNull(nameof(hyperlinkService));
            createdByFormatter.AssertNotNull(nameof(createdByFormatter));
            recordDateLabelConverter.AssertNotNull(nameof(recordDateLabelConverter));
            resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));
            documentPreviewViewModelFactory.AssertNotNull(nameof(documentPreviewViewModelFactory));
            linkFieldWrapperFactory.AssertNotNull(nameof(linkFieldWrapperFactory));
            linkFieldService.AssertNotNull(nameof(linkFieldService));

            _logger = logger;
            _eventTracker = eventTracker;
            _errorTracker = errorTracker;
            _projectPreferenceStorageService = projectPreferenceStorageService;
            _navigationService = navigationService;
            _hyperlinkService = hyperlinkService;
            _createdByFormatter = createdByFormatter;
            _recordDateLabelConverter = recordDateLabelConverter;
            _resourceViewModelFactory = resourceViewModelFactory;
            _documentPreviewViewModelFactory = documentPreviewViewModelFactory;
            _linkFieldWrapperFactory = linkFieldWrapperFactory;
            _linkFieldService = linkFieldService;
            // The subject is seeded with default settings. ObserveSettings restores the stored value before
            // handing the subject out, so a subscriber's first value is normally the restored
            // settings.
            _settingsSubject = new BehaviorSubject<ChronologicalHistorySettings>(default);
        }

        public IObservable<ChronologicalHistorySettings> ObserveSettings(IIssueContext issueContext)
        {
            // DeferAsync runs the restore once per subscription, not once per call. The restored
            // value goes through the shared subject, so existing subscribers receive it again
            // whenever a new subscriber arrives. The subject is handed out only after the restore
            // completes, so the new subscriber's first value is the latest value then held.
            return Observable.DeferAsync<ChronologicalHistorySettings>(async ct =>
            {
                await RestoreSettingsFromProjectPreferenceStorageAndEmitAsync();
                return _settingsSubject;
            });
        }

        public bool TryChangeSettings(IIssueContext issueContext, ChronologicalHistorySettings settings)
        {
            // Fire-and-forget: the method returns before storage completes. The save runs before
            // OnNext, so when saving throws, the error is logged and subscribers never see those
            // settings.
            SaveSettingsFromProjectPreferenceStorageAndEmitAsync(settings)
                .ToObservable()
                .Subscribe(_ => { }, e => { _logger.Error(e); });

            // The result reports acceptance even while the save is still running; failures surface
            // only in the log.
            return true;
        }

        /// <summary>
        /// Restore exceptions propagate to the caller, which inside ObserveSettings means the
        /// subscriber's observable ends with that error.
        /// </summary>
        private async Task RestoreSettingsFromProjectPreferenceStorageAndEmitAsync()
        {
            var settings = await RestoreSettingsFromProjectPreferenceStorageAsync();
            _settingsSubject.OnNext(settings);
        }

        /// <summary>
        /// Returns rows in display order. A null snapshot list yields an empty sequence. Otherwise
        /// filtering happens before reversing, so Descending reverses only the kept snapshots.
        /// </summary>
        public IEnumerable<IChronologicalItemHistoryViewModel> BuildChronologicalItemHistoryViewModels(
            IIssueContext issueContext,
            IReadOnlyList<IItemStateSnapshot<IIssueStatusHistory, IIssueFieldHistory>> snapshots,
            SnapshotMode snapshotMode = SnapshotMode.All,
            SnapshotOrder snapshotOrder = SnapshotOrder.Ascending)
        {
            if (snapshots == null)
            {
                return Enumerable.Empty<IChronologicalItemHistoryViewModel>();
            }

            // Keeps a snapshot only when the Id of its latest status history changed. Example: old
            // Id 7 and new Id 7 is dropped; a missing old state (null Id) with new Id 3 is kept;
            // two nulls compare equal and are dropped.
            if (snapshotMode == SnapshotMode.OnlyStatusChange)
            {
                snapshots = snapshots
                    .Where(s => s.OldState?.LatestStatusHistory?.Id != s.NewState?.LatestStatusHistory?.Id)
                    .ToList();
            }

            if (snapshotOrder == SnapshotOrder.Descending)
            {
                snapshots = snapshots.Reverse().ToList();
            }

            // Rows are appended in walk order, so the list already follows the chosen order. A
            // group row is appended when it is created and is filled afterwards through the same
            // reference.
            var viewmodels = new List<BaseChronologicalItemHistoryViewModel>();

            foreach (var snapshot in snapshots)
            {
                // Holds the current open group for this snapshot. It is reset at each snapshot and
                // at each status change, so a group never spans a status change or two snapshots.
                // Example: changes [field A, field B, status, field C] give the rows [group{A,B},
                // status, group{C}].
                FieldChangesChronologicalItemHistoryViewModel fieldChangesViewModel = null;

                // The author text is formatted once per snapshot from its user and team and is
                // shared by every row of that snapshot.
                var createdBy = _createdByFormatter.Format(snapshot.User, snapshot.Team);
                var snapshotStartDate = snapshot.SnapshotStartDate;

                foreach (var change in snapshot.Changes)
                {
                    if (change is IStateChange<IIssueStatusHistory> issueStatusChange)
                    {
                        fieldChangesViewModel = null;

                        var date = _recordDateLabelConverter.Convert(issueStatusChange.NewState);
                        // The title may be null when the change has no new state; the color then
                        // falls back to black.
                        var statusViewModel = new StatusChangeChronologicalItemHistoryViewModel(
                            createdBy,
                            date,
                            new StatusLabel(issueStatusChange.NewState?.IssueStatus.Title, issueStatusChange.NewState?.IssueStatus.Color ?? Color.Black),
                            issueStatusChange.NewState?.Note,
                            ReactiveCommand.CreateFromTask<string>(SelectHyperlinkAsync));

                        viewmodels.Add(statusViewModel);
                    }
                    else if (change is IStateChange<IIssueFieldHistory> issueFieldChange)
                    {
                        var oldFieldHistory = issueFieldChange.OldState;
                        var newFieldHistory = issueFieldChange.NewState;

                        // The template is read from the new state, so a field change here must
                        // carry a non-null new history record.
                        var issueFieldTemplate = newFieldHistory.IssueFieldTemplate;
                        var issueFieldTemplateFunctionalAttributes = issueFieldTemplate.GetFunctionalAttributes();

                        // Fields that are neither editable nor computable are skipped entirely. If
                        // every field change in a run is skipped, no group row is created.
                        if (issueFieldTemplateFunctionalAttributes.IsEditable || issueFieldTemplateFunctionalAttributes.IsComputable)
                        {
                            // The group row is created at the first shown field change. Its date
                            // and status are computed once per group from the snapshot's new state
                            // as a whole, not from the individual change.
                            if (fieldChangesViewModel == null)
                            {
                                var allRelatedFieldHistories = snapshot.NewState.LatestFieldHistories?.Values ?? Enumerable.Empty<IIssueFieldHistory>();
                                // The group counts as synchronized only when the latest status
                                // history and every non-null latest field history are
                                // synchronized. Null entries are ignored rather than counted as
                                // unsynchronized.
                                var isSynchronized =
                                    snapshot.NewState.LatestStatusHistory.IsSynchronized &&
                                    allRelatedFieldHistories.Where(h => h != null).All(h => h.IsSynchronized);

                                // For a synchronized group only, this is the latest received date
                                // across all those histories, including the status history.
                                // Example: field dates 10:00 and 10:05 with the status at 10:02
                                // give 10:05. Reading .Value requires every such history to have a
                                // received date.
                                var lastReceivedDate = !isSynchronized
                                    ? (DateTimeOffset?) null
                                    : allRelatedFieldHistories.Where(h => h != null).Select(h => h.ReceivedDate!.Value).Append(snapshot.NewState.LatestStatusHistory.ReceivedDate!.Value).Max();

                                // The converter gets the snapshot start, the last received date
                                // (null when not synchronized) and the synchronization flag.
                                var date = _recordDateLabelConverter.Convert(snapshotStartDate, lastReceivedDate, isSynchronized);
                                fieldChangesViewModel = new FieldChangesChronologicalItemHistoryViewModel(
                                    createdBy,
                                    date,
                                    new StatusLabel(snapshot.NewState?.LatestStatusHistory.IssueStatus.Title, snapshot.NewState?.LatestStatusHistory.IssueStatus.Color ?? Color.Black));

                                viewmodels.Add(fieldChangesViewModel);
                            }

                            _ = fieldChangesViewModel.FieldChanges;

                            // Images are recognised by the history's runtime type before the
                            // content type switch, so an image history never reaches the text
                            // fallback.
                            if (newFieldHistory is IImageIssueFieldHistory imageIssueFieldHistory)
                            {
                                fieldChangesViewModel.AddFieldChange(CreateResourceValueFieldChangeViewModel(imageIssueFieldHistory));
                            }
                            else
                            {
                                // Checkbox and PassFailNa contents get dedicated entries. Every
                                // other content type, including links, falls back to the text
                                // entry.
                                BaseFieldChangeViewModel fieldChangeViewModel = issueFieldTemplate.ContentType switch
                                {
                                    IssueFieldTemplateContentType.Checkbox => CreateCheckboxValueFieldChangeViewModel(issueFieldTemplate, oldFieldHistory, newFieldHistory),
                                    IssueFieldTemplateContentType.PassFailNa => CreatePassFailNaValueFieldChangeViewModel(issueFieldTemplate, oldFieldHistory, newFieldHistory),
                                    _ => CreateTextValueFieldChangeViewModel(issueContext.Issue, issueFieldTemplate, oldFieldHistory, newFieldHistory)
                                };

                                // Only the text builder returns null, when both old and new raw
                                // values are empty. Such a change adds nothing, though its group
                                // row may already exist and then stays in the list.
                                if (fieldChangeViewModel != null)
                                {
                                    fieldChangesViewModel.AddFieldChange(fieldChangeViewModel);
                                }
                            }
                        }
                    }
                }
            }

            return viewmodels;
        }

        /// <summary>
        /// Stored settings win when the key exists. Otherwise the defaults are All and Ascending,
        /// matching the build method's parameter defaults.
        /// </summary>
        private async Task<ChronologicalHistorySettings> RestoreSettingsFromProjectPreferenceStorageAsync()
        {
            if (await _projectPreferenceStorageService.ContainsAsync(_issueChronologicalHistoryVSettingsPreferenceStorageKey))
            {
                // An exception from reading the stored value or parsing its JSON is not caught
                // here and reaches the caller.
                return JsonConvert.DeserializeObject<ChronologicalHistorySettingsJsonWrapper>(await _projectPreferenceStorageService.RestoreAsync(_issueChronologicalHistoryVSettingsPreferenceStorageKey))
                    .ToChronologicalHistorySettings();
            }

            return new ChronologicalHistorySettings(SnapshotMode.All, SnapshotOrder.Ascending);
        }

        private async Task SaveSettingsFromProjectPreferenceStorageAndEmitAsync(ChronologicalHistorySettings settings)
        {
            await SaveSettingsFromProjectPreferenceStorageAsync(settings);
            _settingsSubject.OnNext(settings);
        }

        /// <summary>
        /// Wraps the settings so that only the two enums are written, by name, under the shared
        /// key.
        /// </summary>
        private Task SaveSettingsFromProjectPreferenceStorageAsync(ChronologicalHistorySettings settings)
        {
            var serialized = JsonConvert.SerializeObject(ChronologicalHistorySettingsJsonWrapper.From(settings));
            return _projectPreferenceStorageService.SaveAsync(_issueChronologicalHistoryVSettingsPreferenceStorageKey, serialized);
        }

        /// <summary>
        /// Returns null when both old and new raw values are null or empty, which tells the caller
        /// to skip the change. Otherwise the entry shows the new raw value, which may be empty when
        /// a field was cleared. Synchronization defaults to false when there is no new history.
        /// </summary>
        private BaseFieldChangeViewModel CreateTextValueFieldChangeViewModel(IIssue issue, IIssueFieldTemplate issueFieldTemplate, IIssueFieldHistory oldFieldHistory, IIssueFieldHistory newFieldHistory)
        {
            if (string.IsNullOrEmpty(oldFieldHistory?.RawValue) && string.IsNullOrEmpty(newFieldHistory?.RawValue))
            {
                return null;
            }

            ICommand actionCommand = null;

            // Only link fields get an action command; other text entries leave it null.
            if (issueFieldTemplate.ContentType == IssueFieldTemplateContentType.Link)
            {
                // The link field wrapper is built at click time from one-shot observables: one for
                // the new field history and one for false. A cancelled operation is treated as
                // normal completion, and any other exception goes to the error tracker through
                // HandleException.
                actionCommand = ReactiveCommand.CreateFromTask(async () =>
                {
                    _eventTracker.UserEvent("Open link");

                    var linkFieldWrapper = _linkFieldWrapperFactory(
                        issue, issueFieldTemplate,
                        Observable.Return(newFieldHistory),
                        Observable.Return(false));

                    try
                    {
                        await _linkFieldService
                            .ManageLinkFieldAsync(linkFieldWrapper);
                    }
                    catch (OperationCanceledException)
                    {
                        // OK
                    }
                }).HandleException(_errorTracker, true);
            }

            return new TextFieldChangeViewModel(
                issueFieldTemplate,
                newFieldHistory?.IsSynchronized ?? false,
                newFieldHistory?.RawValue,
                ReactiveCommand.CreateFromTask<string>(SelectHyperlinkAsync),
                actionCommand);
        }

        /// <summary>
        /// Checked means the new raw value is non-empty, so any non-empty text counts. A missing
        /// new history reads as unchecked.
        /// </summary>
        private BaseFieldChangeViewModel CreateCheckboxValueFieldChangeViewModel(IIssueFieldTemplate issueFieldTemplate, IIssueFieldHistory oldFieldHistory, IIssueFieldHistory newFieldHistory)
        {
            return new CheckboxFieldChangeViewModel(issueFieldTemplate, newFieldHistory?.IsSynchronized ?? false, !string.IsNullOrEmpty(newFieldHistory?.RawValue));
        }

        /// <summary>
        /// Reads the typed value only from a PassFailNa history; any other history type, or null,
        /// becomes Unknown.
        /// </summary>
        private BaseFieldChangeViewModel CreatePassFailNaValueFieldChangeViewModel(IIssueFieldTemplate issueFieldTemplate, IIssueFieldHistory oldFieldHistory, IIssueFieldHistory newFieldHistory)
        {
            var value = newFieldHistory is IPassFailNaIssueFieldHistory passFailNaIssueFieldHistory
                ? passFailNaIssueFieldHistory.Value.ToPresentationEnumType()
                : PassFailNa.Unknown;

            return new PassFailNaFieldChangeViewModel(issueFieldTemplate, newFieldHistory?.IsSynchronized ?? false, value);
        }

        /// <summary>
        /// The preview command and the resource view model are created only when the image history
        /// has a value, so an empty image entry has neither.
        /// </summary>
        private BaseFieldChangeViewModel CreateResourceValueFieldChangeViewModel(IImageIssueFieldHistory fieldHistory)
        {
            ICommand actionCommand = null;

            if (fieldHistory.Value != null)
            {
                actionCommand = ReactiveCommand.CreateFromTask(() =>
                {
                    _eventTracker.UserEvent("Open image");
                    // The factory lambda defers building the preview until navigation asks for it.
                    // The preview receives the field property, the file format and the resource
                    // loader, so no file content is loaded here.
                    return _navigationService.PresentModalAsync(() => _documentPreviewViewModelFactory(DocumentPreviewViewModel.Options.From(fieldHistory.IssueFieldTemplate.Property, fieldHistory.Value.FileFormatType, fieldHistory.Value.LoadResourceAsync)), true);
                }).HandleException(_errorTracker, true);
            }

            IResourceViewModel resource = null;

            if (fieldHistory.Value != null)
            {
                resource = _resourceViewModelFactory(fieldHistory.Value);
            }

            return new ImageFieldChangeViewModel(
                fieldHistory.IssueFieldTemplate,
                fieldHistory.IsSynchronized,
                resource,
                actionCommand
            );
        }

        /// <summary>
        /// Shared target of every hyperlink command: the string the view passes as the command
        /// parameter goes straight to the hyperlink service.
        /// </summary>
        private Task SelectHyperlinkAsync(string link)
        {
            return _hyperlinkService.OpenLinkAsync(link);
        }
    }
}
