/*
 * Records link and unlink operations on a link-type form field as new field history entries, and
 * announces each operation to subscribers. Each public method reads the field's latest history
 * metadata, copies its issue, process and document id lists, and adds or removes ids in the one
 * list it handles. It collects a LinkEvent for every id that actually changed, then writes a
 * complete new metadata snapshot through AddFieldHistoryAsync. Only after that write finishes does
 * it push a LinkingEvent. Between calls, the field's stored history is the only record of which
 * ids are linked; the controller keeps no copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Business.Contract.Factory.Form.Field.History.MetaData;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Document;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.ViewModel.LinkField;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Form
{
    public class FormLinkFieldController : ILinkFieldController
    {
        private readonly ILogger _logger;
        private readonly IFormFieldService _formFieldService;
        private readonly IFormFieldTemplateHelper _formFieldTemplateHelper;
        private readonly IFormFieldHistoryMetaDataFactory _formFieldHistoryMetaDataFactory;
        private readonly ILinkFieldTemplate<IFormFieldTemplate> _linkFieldTemplate;
        private readonly IFormContext _formContext;

        /// <summary>
        /// A plain Rx subject, so it replays nothing: subscribers receive only the events pushed
        /// after they subscribe.
        /// </summary>
        private readonly ISubject<LinkingEvent> _linkingEventsSubject;

        public FormLinkFieldController(
            ILogger logger,
            IFormFieldService formFieldService,
            IFormFieldTemplateHelper formFieldTemplateHelper,
            IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory,
            ILinkFieldTemplate<IFormFieldTemplate> linkFieldTemplate,
            IFormContext formContext)
        {
            logger.AssertNotNull(nameof(logger));
            formFieldService.AssertNotNull(nameof(formFieldService));
            formFieldTemplateHelper.AssertNotNull(nameof(formFieldTemplateHelper));
            formFieldHistoryMetaDataFactory.AssertNotNull(nameof(formFieldHistoryMetaDataFactory));
            linkFieldTemplate.AssertNotNull(nameof(linkFieldTemplate));
            formContext.AssertNotNull(nameof(formContext));

            _logger = logger;
            _formFieldService = formFieldService;
            _formFieldTemplateHelper = formFieldTemplateHelper;
            _formFieldHistoryMetaDataFactory = formFieldHistoryMetaDataFactory;
            _linkFieldTemplate = linkFieldTemplate;
            _formContext = formContext;

            _linkingEventsSubject = new Subject<LinkingEvent>();
        }

        /// <summary>
        /// AsObservable hides the subject, so consumers can listen but cannot push events
        /// themselves.
        /// </summary>
        public IObservable<LinkingEvent> LinkingEvents => _linkingEventsSubject.AsObservable(); 

        public async Task LinkIssuesAsync(IEnumerable<IIssue> issues)
        {
            // The issues sequence is enumerated here, again in the loop below, and is then passed
            // to LinkingEvent.From, so a lazily built sequence is evaluated more than once.
            _logger.Debug($"LinkIssuesAssync [{String.Join(",", issues.Select(i => i.Id))}]");

            // This is null when the field has no history yet, and then every list below starts
            // empty.
            var latestMetaData = await GetLatestFieldMetaDataAsync();
            // The set rejects duplicates. Add returns false both for ids already linked and for
            // ids repeated in the input. For example, stored {A} with input [A, B, B] yields one
            // Add event for B and a stored set of {A, B}.
            var issueIds = new HashSet<string>(latestMetaData?.IssueIds ?? Enumerable.Empty<string>());
            // The other two lists pass through unchanged, because each snapshot must carry all
            // three lists in full.
            var processIds = latestMetaData?.ProcessIds ?? new List<string>();
            var documentIds = latestMetaData?.DocumentIds ?? new List<string>();
            var changes = new List<LinkEvent>();
            foreach (var issue in issues)
            {
                if (issueIds.Add(issue.Id))
                {
                    changes.Add(new LinkEvent
                    {
                        Action = LinkAction.Add,
                        Type = LinkType.Issue,
                        Value = issue.Id
                    });    
                }
            }

            // A history entry is written even when changes is empty, for example when every issue
            // was already linked.
            await AddFieldHistoryAsync(issueIds.ToList(), processIds, documentIds, changes);

            // The event carries the whole input sequence, including issues that were already
            // linked and produced no change.
            _linkingEventsSubject.OnNext(LinkingEvent.From(LinkingAction.Link, issues));
        }

        public async Task LinkProcessesAsync(IEnumerable<IProcess> processes)
        {
             _logger.Debug($"LinkProcessesAssync [{String.Join(",", processes.Select(i => i.Id))}]");

            var latestMetaData = await GetLatestFieldMetaDataAsync();
            var issueIds = latestMetaData?.IssueIds ?? new List<string>();
            // Same pattern as LinkIssuesAsync, applied to process ids, with the issue and document
            // lists kept as they were.
            var processIds = new HashSet<string>(latestMetaData?.ProcessIds ?? Enumerable.Empty<string>());
            var documentIds = latestMetaData?.DocumentIds ?? new List<string>();
            var changes = new List<LinkEvent>();
            foreach (var process in processes)
            {
                if (processIds.Add(process.Id))
                {
                    changes.Add(new LinkEvent
                    {
                        Action = LinkAction.Add,
                        Type = LinkType.Process,
                        Value = process.Id
                    });    
                }
            }
            
            await AddFieldHistoryAsync(issueIds, processIds.ToList(), documentIds, changes);

            // The null fills the issue position so that the processes go in as the next argument.
            _linkingEventsSubject.OnNext(LinkingEvent.From(LinkingAction.Link, null, processes));
        }

        public async Task LinkDocumentsAsync(IEnumerable<ILinkedDocument> documents)
        {
            _logger.Debug($"LinkDocumentsAsync [{String.Join(",", documents.Select(i => i.Id))}]");

            var latestMetaData = await GetLatestFieldMetaDataAsync();
            var issueIds = latestMetaData?.IssueIds ?? new List<string>();
            var processIds = latestMetaData?.ProcessIds ?? new List<string>();
            // Same pattern again for document ids; issue and process lists are carried over
            // unchanged.
            var documentIds = new HashSet<string>(latestMetaData?.DocumentIds ?? Enumerable.Empty<string>());
            var changes = new List<LinkEvent>();
            foreach (var document in documents)
            {
                if (documentIds.Add(document.Id))
                {
                    changes.Add(new LinkEvent
                    {
                        Action = LinkAction.Add,
                        Type = LinkType.Document,
                        Value = document.Id
                    });    
                }
            }

            await AddFieldHistoryAsync(issueIds, processIds, documentIds.ToList(), changes);

            // Two nulls fill the issue and process positions so the documents go in as the third
            // argument.
            _linkingEventsSubject.OnNext(LinkingEvent.From(LinkingAction.Link, null, null, documents));
        }

        public async Task UnlinkIssuesAsync(IEnumerable<IIssue> issues)
        {
            _logger.Debug($"UnlinkIssuesAssync [{String.Join(",", issues.Select(i => i.Id))}]");

            var latestMetaData = await GetLatestFieldMetaDataAsync();
            // Unlinking works on a set copy of the stored ids, like linking, with the other two
            // lists kept unchanged.
            var issueIds = new HashSet<string>(latestMetaData?.IssueIds ?? Enumerable.Empty<string>());
            var processIds = latestMetaData?.ProcessIds ?? new List<string>();
            var documentIds = latestMetaData?.DocumentIds ?? new List<string>();
            var changes = new List<LinkEvent>();
            foreach (var issue in issues)
            {
                // Remove returns false for ids that are not linked, so they produce no event. For
                // example, stored {A, B} with input [B, C] yields one Remove event for B and a
                // stored set of {A}.
                if (issueIds.Remove(issue.Id))
                {
                    changes.Add(new LinkEvent
                    {
                        Action = LinkAction.Remove,
                        Type = LinkType.Issue,
                        Value = issue.Id
                    });    
                }
            }

            await AddFieldHistoryAsync(issueIds.ToList(), processIds, documentIds, changes);

            // The event reports every issue passed in, even those that were not linked.
            _linkingEventsSubject.OnNext(LinkingEvent.From(LinkingAction.Unlink, issues));
        }

        public async Task UnlinkProcessesAsync(IEnumerable<IProcess> processes)
        {
            _logger.Debug($"UnlinkProcessesAssync [{String.Join(",", processes.Select(i => i.Id))}]");
            
            var latestMetaData = await GetLatestFieldMetaDataAsync();
            var issueIds = latestMetaData?.IssueIds ?? new List<string>();
            var processIds = new HashSet<string>(latestMetaData?.ProcessIds ?? Enumerable.Empty<string>());
            var documentIds = latestMetaData?.DocumentIds ?? new List<string>();
            var changes = new List<LinkEvent>();
            foreach (var process in processes)
            {
                // Process ids that are not currently linked are skipped without recording an
                // event.
                if (processIds.Remove(process.Id))
                {
                    changes.Add(new LinkEvent
                    {
                        Action = LinkAction.Remove,
                        Type = LinkType.Process,
                        Value = process.Id
                    });    
                }
            }
            
            await AddFieldHistoryAsync(issueIds, processIds.ToList(), documentIds, changes);

            _linkingEventsSubject.OnNext(LinkingEvent.From(LinkingAction.Unlink, null, processes));
        }

        public async Task UnlinkDocumentsAsync(IEnumerable<ILinkedDocument> documents)
        {
            _logger.Debug($"UnlinkDocumentsAsync [{String.Join(",", documents.Select(i => i.Id))}]");

            var latestMetaData = await GetLatestFieldMetaDataAsync();
            var issueIds = latestMetaData?.IssueIds ?? new List<string>();
            var processIds = latestMetaData?.ProcessIds ?? new List<string>();
            var documentIds = new HashSet<string>(latestMetaData?.DocumentIds ?? Enumerable.Empty<string>());
            var changes = new List<LinkEvent>();
            foreach (var document in documents)
            {
                // Document ids that are not currently linked are skipped without recording an
                // event.
                if (documentIds.Remove(document.Id))
                {
                    changes.Add(new LinkEvent
                    {
                        Action = LinkAction.Remove,
                        Type = LinkType.Document,
                        Value = document.Id
                    });    
                }
            }

            await AddFieldHistoryAsync(issueIds, processIds, documentIds.ToList(), changes);

            // The two nulls place the documents in the third argument position, matching
            // LinkDocumentsAsync.
            _linkingEventsSubject.OnNext(LinkingEvent.From(LinkingAction.Unlink, null, null, documents));
        }

        /// <summary>
        /// Reads the newest history of this form's link field and returns its metadata, or null
        /// when there is no history entry.
        /// </summary>
        private async Task<ILinkFormFieldHistoryMetaData> GetLatestFieldMetaDataAsync()
        {
            // FirstAsync takes the first value the observable emits and completes after it. If the
            // sequence ends without a value, Rx throws InvalidOperationException.
            var latestHistory = await _formFieldService
                .ObserveFormFieldLatestHistory(_formContext.Form, _linkFieldTemplate.Template)
                .FirstAsync();
            // A direct cast: a null metadata passes through as null, but metadata of any other
            // type throws InvalidCastException.
            return (ILinkFormFieldHistoryMetaData)latestHistory?.MetaData;
        }

        /// <summary>
        /// Builds a snapshot from the full id lists plus the changes from this call. The template
        /// helper turns the snapshot into the field's string value, and one history entry is stored
        /// with both the string and the metadata object.
        /// </summary>
        private Task AddFieldHistoryAsync(
            IReadOnlyList<string> issueIds,
            IReadOnlyList<string> processIds,
            IReadOnlyList<string> documentIds,
            IReadOnlyList<LinkEvent> changes)
        {
            var latestMetaData = _formFieldHistoryMetaDataFactory.CreateLinkFormFieldHistoryMetaData(
                issueIds,
                processIds,
                documentIds,
                changes
            );
            var value = _formFieldTemplateHelper.SerializeFieldHistoryValue(_linkFieldTemplate.Template, latestMetaData);
            // The service task is returned without awaiting; every public caller awaits it before
            // raising its LinkingEvent.
            return _formFieldService.AddFormFieldHistoryAsync(
                _formContext.Form,
                new StringBasedFormFieldHistoryInfo(_linkFieldTemplate.Template, value, latestMetaData));
        }
    }
}
