/*
 * Edits an issue's link field by keeping on a view model the lists of linked issue, process and
 * document ids. Each Link/Unlink method reads the current link metadata, which is the pending edit
 * if there is one and otherwise the last persisted history. It then adds or removes ids of one
 * kind through a hash set and passes the other two lists through unchanged.
 * SetIssueFieldHistoryInfo rebuilds, serializes and stores the metadata on the view model, and a
 * LinkingEvent is then pushed to LinkingEvents subscribers. Add/remove events are always computed
 * against the persisted history, so several edits before a save add up to one net change set.
 */
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Document;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Process;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.LinkField;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Issue
{
    public class IssueEditLinkFieldController : ILinkFieldController
    {
        private readonly ILogger _logger;
        private readonly IIssueFieldTemplateHelper _issueFieldTemplateHelper;
        private readonly IIssueFieldHistoryMetaDataFactory _issueFieldHistoryMetaDataFactory;
        private readonly ILinkFieldTemplate<IIssueFieldTemplate> _linkFieldTemplate;
        private readonly IssueEditLinkFieldViewModel _issueEditLinkFieldViewModel;
        /// <summary>
        /// A plain Subject created per controller: subscribers see only events raised after they
        /// subscribe, and each call's event is pushed synchronously before the method returns.
        /// </summary>
        private readonly ISubject<LinkingEvent> _linkingEventsSubject;

        public IssueEditLinkFieldController(ILogger logger,
                                            IIssueFieldTemplateHelper issueFieldTemplateHelper,
                                            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
                                            ILinkFieldTemplate<IIssueFieldTemplate> linkFieldTemplate,
                                            IssueEditLinkFieldViewModel issueEditLinkFieldViewModel)
        {
            logger.AssertNotNull(nameof(logger));
            issueFieldTemplateHelper.AssertNotNull(nameof(issueFieldTemplateHelper));
            issueFieldHistoryMetaDataFactory.AssertNotNull(nameof(issueFieldHistoryMetaDataFactory));
            linkFieldTemplate.AssertNotNull(nameof(linkFieldTemplate));

            _logger = logger;
            _issueFieldTemplateHelper = issueFieldTemplateHelper;
            _issueFieldHistoryMetaDataFactory = issueFieldHistoryMetaDataFactory;
            _linkFieldTemplate = linkFieldTemplate;
            _issueEditLinkFieldViewModel = issueEditLinkFieldViewModel;
            _linkingEventsSubject = new Subject<LinkingEvent>();
        }

        /// <summary>
        /// AsObservable hides the subject, so consumers can subscribe but cannot push events or
        /// complete the stream.
        /// </summary>
        public IObservable<LinkingEvent> LinkingEvents => _linkingEventsSubject.AsObservable();

        /// <summary>
        /// Completes synchronously; the returned task is already finished when the view model has
        /// been updated and the event raised.
        /// </summary>
        public Task LinkIssuesAsync(IEnumerable<IIssue> issues)
        {
            _logger.Debug("LinkIssuesAssync [" + string.Join(",", issues.Select(i => i.Id)) + "]");

            // Two sources are read: meta holds the id lists to edit, and
            // latestPersistedHistoryMeta is the baseline for the event diff. For example,
            // persisted issues [A,B] and pending [A,B,C]: linking D stores [A,B,C,D] with events
            // Add C and Add D.
            var meta = GetLatestFieldMetaData(out var latestPersistedHistoryMeta);

            IEnumerable<string> issueIds = meta?.IssueIds ?? Enumerable.Empty<string>();
            // The set makes linking an already linked id a no-op, so the stored list holds no
            // duplicates; the list order follows the set's enumeration.
            var issueIdsHashSet = new HashSet<string>(issueIds);
            var processIds = meta?.ProcessIds ?? new List<string>();
            var documentIds = meta?.DocumentIds ?? new List<string>();

            foreach (var issue in issues)
            {
                issueIdsHashSet.Add(issue.Id);
            }

            SetIssueFieldHistoryInfo(issueIdsHashSet.ToList(), processIds, documentIds, latestPersistedHistoryMeta);

            // The event carries the issues exactly as passed in, including any that were already
            // linked and so changed nothing.
            _linkingEventsSubject.OnNext(LinkingEvent.From(LinkingAction.Link, issues));

            return Task.CompletedTask;
        }

        public Task LinkProcessesAsync(IEnumerable<IProcess> processes)
        {
            _logger.Debug("LinkProcessesAssync [" + string.Join(",", processes.Select(i => i.Id)) + "]");

            var meta = GetLatestFieldMetaData(out var latestPersistedHistoryMeta);

            IReadOnlyList<string> issueIds = meta?.IssueIds ?? new List<string>();
            IEnumerable<string> processIds = meta?.ProcessIds ?? Enumerable.Empty<string>();
            var processIdsHashSet = new HashSet<string>(processIds);
            var documentIds = meta?.DocumentIds ?? new List<string>();

            foreach (var process in processes)
            {
                processIdsHashSet.Add(process.Id);
            }

            SetIssueFieldHistoryInfo(issueIds, processIdsHashSet.ToList(), documentIds, latestPersistedHistoryMeta);

            // LinkingEvent.From takes issues, processes and documents positionally, so the unused
            // kinds are passed as null.
            _linkingEventsSubject.OnNext(LinkingEvent.From(LinkingAction.Link, null, processes));

            return Task.CompletedTask;

        }

        public Task LinkDocumentsAsync(IEnumerable<ILinkedDocument> documents)
        {
            _logger.Debug("LinkDocumentsAsync [" + string.Join(",", documents.Select(i => i.Id)) + "]");

            var meta = GetLatestFieldMetaData(out var latestPersistedHistoryMeta);

            IReadOnlyList<string> issueIds = meta?.IssueIds ?? new List<string>();
            IReadOnlyList<string> processIds = meta?.ProcessIds ?? new List<string>();
            // DocumentIds is kept nullable here and replaced by an empty sequence only when the
            // set is built.
            IEnumerable<string> documentIds = meta?.DocumentIds;
            var documentIdsHashSet = new HashSet<string>(documentIds ?? Enumerable.Empty<string>());

            foreach (var document in documents)
            {
                documentIdsHashSet.Add(document.Id);
            }

            SetIssueFieldHistoryInfo(issueIds, processIds, documentIdsHashSet.ToList(), latestPersistedHistoryMeta);

            _linkingEventsSubject.OnNext(LinkingEvent.From(LinkingAction.Link, null, null, documents));

            return Task.CompletedTask;
        }

        public Task UnlinkIssuesAsync(IEnumerable<IIssue> issues)
        {
            _logger.Debug("UnlinkIssuesAssync [" + string.Join(",", issues.Select(i => i.Id)) + "]");

            var meta = GetLatestFieldMetaData(out var latestPersistedHistoryMeta);

            IEnumerable<string> issueIds = meta?.IssueIds ?? Enumerable.Empty<string>();
            var issueIdsHashSet = new HashSet<string>(issueIds);
            var processIds = meta?.ProcessIds ?? new List<string>();
            var documentIds = meta?.DocumentIds ?? new List<string>();

            foreach (var issue in issues)
            {
                // Removing an id that is not linked leaves the set unchanged and produces no event
                // for it.
                issueIdsHashSet.Remove(issue.Id);
            }

            SetIssueFieldHistoryInfo(issueIdsHashSet.ToList(), processIds, documentIds, latestPersistedHistoryMeta);

            _linkingEventsSubject.OnNext(LinkingEvent.From(LinkingAction.Unlink, issues));

            return Task.CompletedTask;
        }

        public Task UnlinkProcessesAsync(IEnumerable<IProcess> processes)
        {
            _logger.Debug("UnlinkProcessesAssync [" + string.Join(",", processes.Select(i => i.Id)) + "]");

            var meta = GetLatestFieldMetaData(out var latestPersistedHistoryMeta);

            IReadOnlyList<string> issueIds = meta?.IssueIds ?? new List<string>();
            IEnumerable<string> processIds = meta?.ProcessIds ?? Enumerable.Empty<string>();
            var processIdsHashSet = new HashSet<string>(processIds);
            var documentIds = meta?.DocumentIds ?? new List<string>();

            foreach (var process in processes)
            {
                processIdsHashSet.Remove(process.Id);
            }

            SetIssueFieldHistoryInfo(issueIds, processIdsHashSet.ToList(), documentIds, latestPersistedHistoryMeta);

            _linkingEventsSubject.OnNext(LinkingEvent.From(LinkingAction.Unlink, null, processes));

            return Task.CompletedTask;
        }

        public Task UnlinkDocumentsAsync(IEnumerable<ILinkedDocument> documents)
        {
            _logger.Debug("UnlinkDocumentsAsync [" + string.Join(",", documents.Select(i => i.Id)) + "]");

            // Same sequence as the link methods, with ids removed from the set instead of added.
            var meta = GetLatestFieldMetaData(out var latestPersistedHistoryMeta);

            IReadOnlyList<string> issueIds = meta?.IssueIds ?? new List<string>();
            IReadOnlyList<string> processIds = meta?.ProcessIds ?? new List<string>();
            IEnumerable<string> documentIds = meta?.DocumentIds;
            var documentIdsHashSet = new HashSet<string>(documentIds ?? Enumerable.Empty<string>());

            foreach (var document in documents)
            {
                documentIdsHashSet.Remove(document.Id);
            }

            SetIssueFieldHistoryInfo(issueIds, processIds, documentIdsHashSet.ToList(), latestPersistedHistoryMeta);

            _linkingEventsSubject.OnNext(LinkingEvent.From(LinkingAction.Unlink, null, null, documents));

            return Task.CompletedTask;
        }

        private ILinkIssueFieldHistoryMetaData GetLatestFieldMetaData(
            out ILinkIssueFieldHistoryMetaData latestPersistedHistoryMeta)
        {
            // The persisted metadata is cast directly and must be link metadata when present. The
            // pending one is matched with as, so a pending entry of another type falls back to the
            // persisted metadata.
            latestPersistedHistoryMeta = (ILinkIssueFieldHistoryMetaData)_issueEditLinkFieldViewModel.IsolationContainer.LatestFieldHistory?.MetaData;
            return (_issueEditLinkFieldViewModel.IssueFieldHistoryInfo?.MetaData as ILinkIssueFieldHistoryMetaData) ??
                   latestPersistedHistoryMeta;
        }

        private void SetIssueFieldHistoryInfo(
            IReadOnlyList<string> issueIds,
            IReadOnlyList<string> processIds,
            IReadOnlyList<string> documentIds,
            ILinkIssueFieldHistoryMetaData latestPersistedHistoryMeta)
        {
            // The factory gets the full new id lists together with the diff events against the
            // persisted baseline, not against the previous pending edit.
            var linkHistoryMeta = _issueFieldHistoryMetaDataFactory.CreateLinkIssueFieldHistoryMetaData(
                issueIds,
                processIds,
                documentIds,
                GenerateEventSet(issueIds, processIds, documentIds, latestPersistedHistoryMeta));

            // The serialized string is the field value the template helper derives from the new
            // metadata for this link field's template.
            var issueFieldHistoryValue = _issueFieldTemplateHelper.SerializeFieldHistoryValue(
                _linkFieldTemplate.Template,
                linkHistoryMeta);

            // Replacing IssueFieldHistoryInfo makes the next GetLatestFieldMetaData call read
            // these lists, which lets consecutive edits build on each other.
            _issueEditLinkFieldViewModel.IssueFieldHistoryInfo = new StringBasedIssueFieldHistoryInfo(
                _linkFieldTemplate.Template,
                issueFieldHistoryValue,
                linkHistoryMeta);
            // Value receives the same serialized string as the history info, keeping the two in
            // step.
            _issueEditLinkFieldViewModel.Value = issueFieldHistoryValue;
        }

        private List<global::Business.Contract.Model.Common.Field.History.MetaData.LinkEvent> GenerateEventSet(
            IReadOnlyList<string> issueIds,
            IReadOnlyList<string> processIds,
            IReadOnlyList<string> documentIds,
            ILinkIssueFieldHistoryMetaData previousMetaData)
        {
            // Events are ordered by kind: issues, then processes, then documents. Within each
            // kind, additions come before removals. A null baseline makes every current id an Add.
            var eventSet = new List<global::Business.Contract.Model.Common.Field.History.MetaData.LinkEvent>();
            eventSet.AddRange(EventDifference(global::Business.Contract.Model.Common.Field.History.MetaData.LinkType.Issue, previousMetaData?.IssueIds, issueIds));
            eventSet.AddRange(EventDifference(global::Business.Contract.Model.Common.Field.History.MetaData.LinkType.Process, previousMetaData?.ProcessIds, processIds));
            eventSet.AddRange(EventDifference(global::Business.Contract.Model.Common.Field.History.MetaData.LinkType.Document, previousMetaData?.DocumentIds, documentIds));
            return eventSet;
        }
        /// <summary>
        /// A lazy iterator that runs only when AddRange enumerates it. Except works on sets, so
        /// duplicates produce one event each. For example, reference [A,B] and new [B,C] yield Add
        /// C and then Remove A.
        /// </summary>
        private IEnumerable<global::Business.Contract.Model.Common.Field.History.MetaData.LinkEvent> EventDifference(global::Business.Contract.Model.Common.Field.History.MetaData.LinkType linkType, IEnumerable<string> referenceEnumerable, IEnumerable<string> newEnumerable)
        {
            // A null reference means nothing was persisted yet, so every new id becomes an Add and
            // nothing becomes a Remove.
            referenceEnumerable = referenceEnumerable ?? Enumerable.Empty<string>();
            foreach (var newItem in newEnumerable.Except(referenceEnumerable))
            {
                yield return new global::Business.Contract.Model.Common.Field.History.MetaData.LinkEvent
                {
                    Action = global::Business.Contract.Model.Common.Field.History.MetaData.LinkAction.Add,
                    Type = linkType,
                    Value = newItem
                };
            }
            // Items present in the baseline but missing from the new list become Remove events.
            foreach (var oldItem in referenceEnumerable.Except(newEnumerable))
            {
                yield return new global::Business.Contract.Model.Common.Field.History.MetaData.LinkEvent
                {
                    Action = global::Business.Contract.Model.Common.Field.History.MetaData.LinkAction.Remove,
                    Type = linkType,
                    Value = oldItem
                };
            }
        }
    }
}
