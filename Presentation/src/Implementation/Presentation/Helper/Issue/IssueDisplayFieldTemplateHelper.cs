/*
 * Turns an issue display-field template into a value for the view, as an observable of the
 * requested type. The generic public entry point dispatches on the template's runtime kind.
 * Attribute and text templates are computed once from the issue context and wrapped in a one-item
 * sequence. Field templates follow the field's latest history through the issue field service, and
 * any other kind is logged and yields the default of the requested type. The conversion from a
 * history entry is also public, so callers that already hold a history can reuse it without
 * subscribing.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Business.Contract.Extension.Model;
using Business.Contract.Model.Resource;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.Converter.DateTime;
using Presentation.Contract.Formatter.CreatedBy;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Helper.Issue;
using Presentation.Extension.Entity.Common;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Resource;

namespace Presentation.Implementation.Presentation.Helper.Issue
{
    using Resources = global::Presentation.Resources.i18n.Strings;

    public class IssueDisplayFieldTemplateHelper : IIssueDisplayFieldTemplateHelper
    {
        private readonly ILogger _logger;

        private readonly IIssueFieldService _issueFieldService;

        private readonly IDateFormatter _dateFormatter;
        private readonly IDateTimeConverter _dateTimeConverter;

        private readonly ICreatedByFormatter<IIssue> _issueCreatedByFormatter;

        /// <summary>
        /// Builds the view model handed out when an image field is requested as a resource view
        /// model.
        /// </summary>
        private readonly Func<IResource, ResourceViewModel> _resourceViewModelFactory;

        public IssueDisplayFieldTemplateHelper(
            ILogger logger,
            IIssueFieldService issueFieldService,
            IDateFormatter dateFormatter,
            IDateTimeConverter dateTimeConverter,
            ICreatedByFormatter<IIssue> issueCreatedByFormatter,
            Func<IResource, ResourceViewModel> resourceViewModelFactory)
        {
            logger.AssertNotNull(nameof(logger));
            issueFieldService.AssertNotNull(nameof(issueFieldService));
            dateFormatter.AssertNotNull(nameof(dateFormatter));
            dateTimeConverter.AssertNotNull(nameof(dateTimeConverter));
            issueCreatedByFormatter.AssertNotNull(nameof(issueCreatedByFormatter));
            resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));

            _logger = logger;
            _issueFieldService = issueFieldService;
            _dateFormatter = dateFormatter;
            _dateTimeConverter = dateTimeConverter;
            _issueCreatedByFormatter = issueCreatedByFormatter;
            _resourceViewModelFactory = resourceViewModelFactory;
        }
        
        /// <summary>
        /// Attribute and text results are strings, so Cast&lt;TValue&gt; only succeeds when TValue
        /// can hold a string; otherwise the one-item sequence ends in an error when it emits. Field
        /// templates keep TValue end to end and emit one mapped value for each history the service
        /// emits.
        /// </summary>
        public IObservable<TValue> EvaluateDisplayFieldTemplate<TValue>(
            IIssueContext issueContext,
            IIssueDisplayFieldTemplate issueDisplayFieldTemplate)
        {
            return issueDisplayFieldTemplate switch
            {
                IIssueAttributeDisplayFieldTemplate attributeDisplayFieldTemplate =>
                    Observable.Return(EvaluateDisplayFieldTemplate(issueContext, attributeDisplayFieldTemplate)).Cast<TValue>(),
                IIssueFieldDisplayFieldTemplate fieldDisplayFieldTemplate =>
                    EvaluateDisplayFieldTemplate<TValue>(issueContext, fieldDisplayFieldTemplate),
                IIssueTextDisplayFieldTemplate textDisplayFieldTemplate =>
                    Observable.Return(EvaluateDisplayFieldTemplate(issueContext, textDisplayFieldTemplate)).Cast<TValue>(),
                _ => EvaluateUnsupportedDisplayFieldTemplate<TValue>(issueContext, issueDisplayFieldTemplate)
            };
        }

        public string EvaluateDisplayFieldTemplate(
            IIssueContext issueContext,
            IIssueAttributeDisplayFieldTemplate issueDisplayFieldTemplate)
        {
            // Drawing and Location give null when the context has no drawing or location, and an
            // unmatched attribute gives an empty string. The creation text prefers the received
            // date and falls back to the created date. It converts that date to local time before
            // formatting, then puts it and the formatted creator into the first and second slots
            // of the localized format string.
            return issueDisplayFieldTemplate.Attribute switch
            {
                IssueDisplayAttribute.Drawing =>
                    issueContext.Drawing?.Title,

                IssueDisplayAttribute.Location =>
                    issueContext.Location?.Title,

                IssueDisplayAttribute.Creation =>
                    string.Format(
                        Resources.IssueDetailViewCreatedByUserTitle,
                        _dateFormatter.Format(_dateTimeConverter.ToLocalDateTime(issueContext.Issue.ReceivedDate ?? issueContext.Issue.CreatedDate)),
                        _issueCreatedByFormatter.Format(issueContext.Issue)),
                
                _ => string.Empty
            };
        }

        public string EvaluateDisplayFieldTemplate(
            IIssueContext issueContext,
            IIssueTextDisplayFieldTemplate issueDisplayFieldTemplate)
        {
            // The stored text is returned as it is; the context plays no part.
            return issueDisplayFieldTemplate.Text;
        }

        private IObservable<TValue> EvaluateDisplayFieldTemplate<TValue>(
            IIssueContext issueContext,
            IIssueFieldDisplayFieldTemplate issueDisplayFieldTemplate)
        {
            // A template without a field template has nothing to look up, so a single default
            // value is emitted and the service is not called.
            if (issueDisplayFieldTemplate.FieldTemplate == null)
            {
                return Observable.Return(default(TValue));
            }

            // Every emitted history is mapped through the public conversion below with the same
            // context and template, so both paths convert values identically.
            return _issueFieldService
                .ObserveIssueFieldLatestHistory(issueContext.Issue, issueDisplayFieldTemplate.FieldTemplate)
                .Select(h => EvaluateDisplayFieldTemplate<TValue>(issueContext, issueDisplayFieldTemplate, h));
        }

        public TValue EvaluateDisplayFieldTemplate<TValue>(
            IIssueContext issueContext,
            IIssueFieldDisplayFieldTemplate issueDisplayFieldTemplate,
            IIssueFieldHistory issueFieldHistory)
        {
            // The requested type picks the conversion. An unmatched type, a history of the wrong
            // kind or an image history with no resource all give default; for example, requesting
            // PassFailNa for an image history returns default(PassFailNa).
            if (typeof(TValue) == typeof(string))
            {
                // A missing history gives null, because Convert.ChangeType returns null for a null
                // value when the target is a reference type.
                return (TValue)Convert.ChangeType(issueFieldHistory?.RawValue, typeof(TValue));
            }
            else if (typeof(TValue) == typeof(PassFailNa) &&
                issueFieldHistory is IPassFailNaIssueFieldHistory passFailNAHistory)
            {
                // The business pass/fail/NA value is mapped to the presentation enum before the
                // cast to TValue.
                return (TValue)Convert.ChangeType(passFailNAHistory.Value.ToPresentationEnumType(), typeof(TValue));
            }
            else if (typeof(TValue) == typeof(IResourceViewModel) &&
                    issueFieldHistory is IImageIssueFieldHistory imageHistory && 
                    imageHistory.Value != null)
            {
                // The cast through object lets the compiler convert a concrete view model to the
                // open type TValue, which has already been checked to be IResourceViewModel.
                return (TValue)(object)_resourceViewModelFactory(imageHistory.Value);
            }

            return default;
        }

        private IObservable<TValue> EvaluateUnsupportedDisplayFieldTemplate<TValue>(
            IIssueContext issueContext,
            IIssueDisplayFieldTemplate issueDisplayFieldTemplate)
        {
            // Unrecognised template kinds are only logged with their id and field type, and
            // callers get a single default value instead of an error.
            _logger.Warn($"Unsupported header field template [Id: {issueDisplayFieldTemplate.Id}, FieldType: {issueDisplayFieldTemplate.FieldType}]");

            return Observable.Return(default(TValue));
        }
    }
}
