/*
 * Detail-view entry showing a pass/fail/N-A value for an issue field, labelled with the field
 * template's Property. Value stays at its default until UpdateFrom evaluates the display template
 * against the given field history. The result is then published through the reactive Value
 * property.
 */
using System.Reactive;
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Helper.Issue;
using Presentation.ViewModel.Common;
using ReactiveUI.Fody.Helpers;
using Common.Contract;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.Issue.Detail.Field
{
    public class IssueDetailPassFailNaFieldViewModel : BaseIssueDetailFieldViewModel<IIssueFieldDisplayFieldTemplate>, IFieldHistoryIssueDetailFieldViewModel
    {
        private readonly IIssueDisplayFieldTemplateHelper _issueDisplayFieldTemplateHelper;

        public IssueDetailPassFailNaFieldViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueContext issueContext,
            IIssueFieldDisplayFieldTemplate issueDisplayFieldTemplate,
            IIssueDisplayFieldTemplateHelper issueDisplayFieldTemplateHelper)
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueContext, issueDisplayFieldTemplate)
        {
            issueDisplayFieldTemplateHelper.AssertNotNull(nameof(issueDisplayFieldTemplateHelper));

            _issueDisplayFieldTemplateHelper = issueDisplayFieldTemplateHelper;

            // Fixed at true, so the entry counts as having a value even before any history
            // arrives. It also stays true when the evaluated value is the default.
            HasValue = true;
            // A null field template gives a null label instead of throwing.
            Label = IssueDisplayFieldTemplate.FieldTemplate?.Property;
        }

        [Reactive]
        public PassFailNa Value { get; private set; }

        public string Label { get; }

        public IIssueFieldTemplate IssueFieldTemplate => IssueDisplayFieldTemplate.FieldTemplate;

        public void UpdateFrom(IIssueFieldHistory issueFieldHistory)
        {
            // Unlike the text field, HasValue is not recomputed here.
            Value = _issueDisplayFieldTemplateHelper
                .EvaluateDisplayFieldTemplate<PassFailNa>(Context, IssueDisplayFieldTemplate, issueFieldHistory);
        }
    }
}
