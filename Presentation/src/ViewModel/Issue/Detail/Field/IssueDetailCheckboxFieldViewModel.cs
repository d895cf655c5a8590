/*
 * Shows a checkbox-style issue field whose checked state is recomputed from field history. The
 * helper evaluates the display template against the issue context and a history entry, producing a
 * string. The box is checked when that string equals the value stored in the field template's box
 * attributes. Label comes from the field template's Property, and HasValue is set to true once at
 * construction and never changed here.
 */
using ReactiveUI.Fody.Helpers;
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Helper.Issue;

namespace Presentation.ViewModel.Issue.Detail.Field
{
    public class IssueDetailCheckboxFieldViewModel : BaseIssueDetailFieldViewModel<IIssueFieldDisplayFieldTemplate>, IFieldHistoryIssueDetailFieldViewModel
    {
        private readonly IIssueDisplayFieldTemplateHelper _issueDisplayFieldTemplateHelper;

        [Reactive]
        public bool IsChecked { get; private set; }

        public string Label { get; }

        public IIssueFieldTemplate IssueFieldTemplate => IssueDisplayFieldTemplate.FieldTemplate;

        public IssueDetailCheckboxFieldViewModel(
            ILogger logger,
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
            HasValue = true;
            // The null-conditional gives a null label, rather than an exception, when the template
            // has no field template.
            Label = IssueDisplayFieldTemplate.FieldTemplate?.Property;
        }

        /// <summary>
        /// Writes only IsChecked; the label and HasValue are left as the constructor set them.
        /// </summary>
        public void UpdateFrom(IIssueFieldHistory issueFieldHistory)
        {
            var value = _issueDisplayFieldTemplateHelper.EvaluateDisplayFieldTemplate<string>(Context, IssueDisplayFieldTemplate, issueFieldHistory);

            // Example: if the attributes value is "yes" and evaluation yields "yes", the box is
            // checked, while any other string leaves it unchecked. A null field template always
            // unchecks it. When Attributes is null, the comparison is against null, so a null
            // evaluated value counts as checked.
            IsChecked = IssueDisplayFieldTemplate.FieldTemplate != null && value == IssueDisplayFieldTemplate.FieldTemplate.FieldBox.Attributes?.Value;
        }
    }
}
