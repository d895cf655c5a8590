/*
 * Detail-view entry for link-type issue fields. It shows text like its text-field base and adds
 * LinkSelectedCommand for managing the field's links. When run, the command records a user event
 * and takes the field template from the display template. It opens an observable of that field's
 * latest history for the current issue and builds a LinkFieldWrapper through the injected factory.
 * It then hands the wrapper to the link field service. Cancellation of that step is swallowed,
 * while other failures go through HandleException.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Contract.Service.Hyperlink;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.Contract.Helper.Issue;
using Presentation.Contract.Converter.RecordDateLabel;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.LinkField;
using ReactiveUI;
using Common.Contract;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Extension;

namespace Presentation.ViewModel.Issue.Detail.Field
{
    public class IssueDetailLinkFieldViewModel : IssueDetailTextFieldViewModel
    {
        private readonly ReactiveCommand<Unit, Unit> _linkSelectedCommand;
        private readonly IIssueFieldService _issueFieldService;
        private readonly Func<IIssue, IIssueFieldTemplate, IObservable<IIssueFieldHistory>, IObservable<bool>, LinkFieldWrapper>
            _linkFieldWrapperFactory;
        private readonly ILinkFieldService<LinkFieldWrapper> _linkFieldService;

        public IssueDetailLinkFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueContext issueContext,
            IIssueFieldDisplayFieldTemplate issueDisplayFieldTemplate,
            IIssueFieldService issueFieldService,
            IFontBasedIconFactory fontBasedIconFactory,
            IHyperlinkService hyperlinkService,
            IIssueDisplayFieldTemplateHelper issueDisplayFieldTemplateHelper,
            Func<IIssue, IIssueFieldTemplate, IObservable<IIssueFieldHistory>, IObservable<bool>, LinkFieldWrapper>
                linkFieldWrapperFactory,
            ILinkFieldService<LinkFieldWrapper> linkFieldService,
            IRecordDateLabelConverter<RecordDateLabel> recordDateLabelConverter)
            : base(
                logger,
                schedulerProvider,
                eventTracker,
                errorTracker,
                issueContext,
                issueDisplayFieldTemplate,
                fontBasedIconFactory,
                hyperlinkService,
                issueDisplayFieldTemplateHelper,
                recordDateLabelConverter)
        {
            // Null dependencies fail construction instead of surfacing on the first link
            // selection.
            issueFieldService.AssertNotNull(nameof(issueFieldService));
            linkFieldWrapperFactory.AssertNotNull(nameof(linkFieldWrapperFactory));
            linkFieldService.AssertNotNull(nameof(linkFieldService));

            _issueFieldService = issueFieldService;
            _linkFieldWrapperFactory = linkFieldWrapperFactory;
            _linkFieldService = linkFieldService;

            _linkSelectedCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Link selected");

                // Precondition: the display template must be a field display template. Otherwise
                // `as` yields null, this line throws, and the exception reaches HandleException.
                var issueFieldTemplate = (IssueDisplayFieldTemplate as IIssueFieldDisplayFieldTemplate).FieldTemplate;
                var issueFieldHistoryObservable = _issueFieldService.ObserveIssueFieldLatestHistory(Context.Issue, issueFieldTemplate);
                // Observable.Return(false) supplies a single false value for the factory's last
                // IObservable<bool> argument. A new wrapper and history observable are built on
                // each execution.
                var linkFieldWrapper = _linkFieldWrapperFactory(Context.Issue, issueFieldTemplate, issueFieldHistoryObservable, Observable.Return(false));
                // OperationCanceledException ends the command quietly and is not passed to
                // HandleException.
                try
                {
                    await _linkFieldService.ManageLinkFieldAsync(linkFieldWrapper);
                }
                catch (OperationCanceledException)
                {
                }
            }).HandleException(this);
        }

        /// <summary>
        /// Exposes the single command instance created in the constructor.
        /// </summary>
        public ReactiveCommand<Unit, Unit> LinkSelectedCommand => _linkSelectedCommand;
    }
}
