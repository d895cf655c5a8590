/*
 * Detail-view text entry that computes its text, tooltip and multi-line flag once from the display
 * template. It can later refresh the text from field history. Attribute and text templates are
 * evaluated in the constructor, and any other template starts with an empty string. Field display
 * templates get their text through UpdateFrom. HasValue follows whether the text is non-empty, and
 * SelectHyperlinkCommand opens a given hyperlink string through the hyperlink service.
 */
using System;
using System.Reactive;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Presentation.Contract.Context;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Contract.Service.Hyperlink;
using Presentation.Contract.Helper.Issue;
using Presentation.Contract.Converter.RecordDateLabel;
using Presentation.ViewModel.Common;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Common.Contract;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Extension;
using Presentation.Extension.Converter.RecordDateLabel;

namespace Presentation.ViewModel.Issue.Detail.Field
{
    public class IssueDetailTextFieldViewModel : BaseIconIssueDetailFieldViewModel<IIssueDisplayFieldTemplate>, IFieldHistoryIssueDetailFieldViewModel
    {
        private readonly IHyperlinkService _hyperlinkService;
        private readonly IIssueDisplayFieldTemplateHelper _issueDisplayFieldTemplateHelper;
        private readonly IRecordDateLabelConverter<RecordDateLabel> _recordDateLabelConverter;

        public IssueDetailTextFieldViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueContext issueContext,
            IIssueDisplayFieldTemplate issueDisplayFieldTemplate,
            IFontBasedIconFactory fontBasedIconFactory,
            IHyperlinkService hyperlinkService,
            IIssueDisplayFieldTemplateHelper issueDisplayFieldTemplateHelper,
            IRecordDateLabelConverter<RecordDateLabel> recordDateLabelConverter)
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueContext, issueDisplayFieldTemplate, fontBasedIconFactory)
        {
            hyperlinkService.AssertNotNull(nameof(hyperlinkService));
            issueDisplayFieldTemplateHelper.AssertNotNull(nameof(issueDisplayFieldTemplateHelper));
            recordDateLabelConverter.AssertNotNull(nameof(recordDateLabelConverter));

            _hyperlinkService = hyperlinkService;
            _issueDisplayFieldTemplateHelper = issueDisplayFieldTemplateHelper;
            _recordDateLabelConverter = recordDateLabelConverter;

            // Defaults to true. Only a field template whose metadata is text metadata can turn it
            // off. Example: an attribute template has no field template, so MultiLine is true.
            MultiLine = (IssueDisplayFieldTemplate as IIssueFieldDisplayFieldTemplate)?.FieldTemplate?.MetaData is ITextFieldTemplateMetaData tm ? tm.MultiLine : true;

            // Attribute templates are tested first, so a template implementing both interfaces is
            // evaluated as an attribute.
            Text = (IssueDisplayFieldTemplate is IIssueAttributeDisplayFieldTemplate iat) ? 
                _issueDisplayFieldTemplateHelper.EvaluateDisplayFieldTemplate(Context, iat) :
                (IssueDisplayFieldTemplate is IIssueTextDisplayFieldTemplate it) ?
                    _issueDisplayFieldTemplateHelper.EvaluateDisplayFieldTemplate(Context, it) :
                    string.Empty;

            // Only the creation date attribute gets a tooltip. Every other template gets an
            // empty string.
            Tooltip = (IssueDisplayFieldTemplate is IIssueAttributeDisplayFieldTemplate atr && atr.Attribute == IssueDisplayAttribute.Creation) ? _recordDateLabelConverter.Convert(Context.Issue).Tooltip : string.Empty;

            // Example: an attribute that evaluates to an empty string leaves HasValue false.
            HasValue = !string.IsNullOrEmpty(Text);

            _selectHyperlinkCommand = ReactiveCommand.CreateFromTask<string>(async hyperlink =>
            {
                // The hyperlink itself becomes part of the tracked event name.
                EventTracker.UserEvent($"Select hyperlink: {hyperlink}");
                await _hyperlinkService.OpenLinkAsync(hyperlink);
            }).HandleException(this);
        }

        public bool MultiLine { get; }

        [Reactive]
        public string Text { get; private set; }

        [Reactive]
        public string Tooltip { get; private set; }

        /// <summary>
        /// Null for every template that is not a field display template.
        /// </summary>
        public IIssueFieldTemplate IssueFieldTemplate => (IssueDisplayFieldTemplate as IIssueFieldDisplayFieldTemplate)?.FieldTemplate;

        private readonly ReactiveCommand<string, Unit> _selectHyperlinkCommand;
        public ReactiveCommand<string, Unit> SelectHyperlinkCommand => _selectHyperlinkCommand;

        public void UpdateFrom(IIssueFieldHistory issueFieldHistory)
        {
            // Only field display templates change with history. For other templates the
            // constructor's text stays and the call does nothing.
            if (!(IssueDisplayFieldTemplate is IIssueFieldDisplayFieldTemplate issueFieldDisplayFieldTemplate))
            {
                return;
            }

            var text = _issueDisplayFieldTemplateHelper
                .EvaluateDisplayFieldTemplate<string>(Context, issueFieldDisplayFieldTemplate, issueFieldHistory);
            Text = text;
            // HasValue follows the new text, so it turns false when history yields null or empty
            // text. Tooltip is not touched here.
            HasValue = !string.IsNullOrEmpty(text);
        }
    }
}
