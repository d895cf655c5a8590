/*
 * Evaluates an issue's header display templates into observable values. The public generic method
 * picks a path by template kind. Attribute and text templates give a single value once. Field
 * templates map every entry emitted by the issue field service's latest-history stream. Unknown
 * kinds log a warning and emit the default value. For field templates, TValue decides the
 * conversion: string gets the raw value, and IResourceViewModel gets a view model for an image
 * field's value.
 */
using Business.Contract.Extension.Model.Issue;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Resource;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.Helper.Issue;
using Presentation.ViewModel.Resource;
using System;
using System.Reactive.Linq;

namespace Presentation.Implementation.Presentation.Helper.Issue
{
    public class IssueHeaderDisplayFieldTemplateHelper : IIssueHeaderDisplayFieldTemplateHelper
    {
        private readonly ILogger _logger;
        private readonly IIssueFieldService _issueFieldService;
        /// <summary>
        /// Builds a ResourceViewModel from an image resource; used only when a field template is
        /// requested as IResourceViewModel.
        /// </summary>
        private readonly Func<IResource, ResourceViewModel> _resourceViewModelFactory;

        public IssueHeaderDisplayFieldTemplateHelper(
            ILogger logger,
            IIssueFieldService issueFieldService,
            Func<IResource, ResourceViewModel> resourceViewModelFactory)
        {
            logger.AssertNotNull(nameof(logger));
            issueFieldService.AssertNotNull(nameof(issueFieldService));
            resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));

            _logger = logger;
            _issueFieldService = issueFieldService;
            _resourceViewModelFactory = resourceViewModelFactory;
        }

        /// <summary>
        /// Attribute and text results are strings cast with Cast&lt;TValue&gt;, so callers must
        /// request string, or a type a string can be cast to, for those kinds; otherwise the cast
        /// fails when the value is emitted.
        /// </summary>
        public IObservable<TValue> EvaluateHeaderDisplayFieldTemplate<TValue>(IIssueContext issueContext, IIssueHeaderDisplayFieldTemplate issueDisplayFieldTemplate)
            => issueDisplayFieldTemplate switch
            {
                IIssueAttributeHeaderDisplayFieldTemplate attributeTemplate => Observable.Return(EvaluateHeaderDisplayFieldTemplate(issueContext, attributeTemplate)).Cast<TValue>(),
                IIssueFieldHeaderDisplayFieldTemplate fieldTemplate => EvaluateHeaderDisplayFieldTemplate<TValue>(issueContext, fieldTemplate),
                IIssueTextHeaderDisplayFieldTemplate textTemplate => Observable.Return(EvaluateHeaderDisplayFieldTemplate(issueContext, textTemplate)).Cast<TValue>(),
                _ => EvaluateUnsupportedHeaderDisplayFieldTemplate<TValue>(issueContext, issueDisplayFieldTemplate)
            };

        /// <summary>
        /// Attribute values without a case give an empty string rather than failing; the client id
        /// comes from the GetClientId extension on the issue.
        /// </summary>
        public string EvaluateHeaderDisplayFieldTemplate(IIssueContext issueContext, IIssueAttributeHeaderDisplayFieldTemplate issueDisplayFieldTemplate)
            => issueDisplayFieldTemplate.Attribute switch
            {
                IssueHeaderDisplayAttribute.ClientId => issueContext.Issue.GetClientId(),
                IssueHeaderDisplayAttribute.TemplateTitle => issueContext.Issue.IssueTemplate.Title,
                IssueHeaderDisplayAttribute.ProfileTitle => issueContext.Issue.IssueProfile.Title,
                _ => string.Empty
            };

        /// <summary>
        /// Ignores the issue context and returns the template's fixed text, which may be null.
        /// </summary>
        public string? EvaluateHeaderDisplayFieldTemplate(IIssueContext issueContext, IIssueTextHeaderDisplayFieldTemplate issueDisplayFieldTemplate)
            => issueDisplayFieldTemplate.Text;

        private IObservable<TValue> EvaluateHeaderDisplayFieldTemplate<TValue>(IIssueContext issueContext, IIssueFieldHeaderDisplayFieldTemplate issueDisplayFieldTemplate)
        {
            // A field template that references no field template emits one default value, null for
            // reference types, without querying the field service.
            if (issueDisplayFieldTemplate.FieldTemplate is null)
            {
                return Observable.Return<TValue>(default!);
            }
            else
            {
                return _issueFieldService
                    .ObserveIssueFieldLatestHistory(issueContext.Issue, issueDisplayFieldTemplate.FieldTemplate)
                    .Select(h =>
                    {
                        // These are exact type comparisons, so a TValue such as object or
                        // ResourceViewModel matches neither branch and every emission is default.
                        if (typeof(TValue) == typeof(string))
                        {
                            // Converts the history's raw value to string; a null history entry or
                            // null raw value emits null.
                            return (TValue)Convert.ChangeType(h?.RawValue, typeof(TValue));
                        }
                        else if (typeof(TValue) == typeof(IResourceViewModel))
                        {
                            // A history that is not an image history, or an image with no value,
                            // falls through to the default result.
                            var imageFieldHistory = h as IImageIssueFieldHistory;
                            if (imageFieldHistory?.Value is not null)
                            {
                                // The cast goes through object because a ResourceViewModel cannot
                                // be converted straight to an unconstrained TValue.
                                return (TValue)(object)_resourceViewModelFactory(imageFieldHistory.Value);
                            }
                        }

                        return default!;
                    });
            }
        }

        /// <summary>
        /// Reached for any template kind other than attribute, field and text. The warning records
        /// the template's Id and FieldType, and a single default value is emitted so that
        /// subscribers still receive a result.
        /// </summary>
        private IObservable<TValue> EvaluateUnsupportedHeaderDisplayFieldTemplate<TValue>(IIssueContext issueContext, IIssueHeaderDisplayFieldTemplate issueDisplayFieldTemplate)
        {
            _logger.Warn($"Unsupported header field template [Id: {issueDisplayFieldTemplate.Id}, FieldType: {issueDisplayFieldTemplate.FieldType}]");

            return Observable.Return<TValue>(default!);
        }
    }
}
