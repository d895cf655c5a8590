/*
 * Shows one field template as an icon and a title. On activation it maps the template's content
 * type to an icon through the injected converter and copies the template's Property into
 * FieldTitle, and both bindings set their values on the main thread scheduler. The bindings live
 * only as long as the activation's disposables, so FieldIcon and FieldTitle keep their default
 * values until the view model is first activated.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Issue.Field;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue
{
    public class IssueFieldTemplateViewModel : ActivableBaseViewModel
    {
        private readonly IConverter<IssueFieldTemplateContentType, IFontBasedIcon> _fieldContentTypeIconResolver;
        private readonly IIssueFieldTemplate _issueFieldTemplate;

        public IssueFieldTemplateViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IConverter<IssueFieldTemplateContentType, IFontBasedIcon> fieldContentTypeIconResolver,
            IIssueFieldTemplate issueFieldTemplate
        ) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            fieldContentTypeIconResolver.AssertNotNull(nameof(fieldContentTypeIconResolver));
            issueFieldTemplate.AssertNotNull(nameof(issueFieldTemplate));

            _fieldContentTypeIconResolver = fieldContentTypeIconResolver;
            _issueFieldTemplate = issueFieldTemplate;
        }

        protected override void WhenActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // WhenAnyValue emits the current content type when subscribed, so the icon is set as
            // soon as the view model is activated.
            this.WhenAnyValue(x => x._issueFieldTemplate.ContentType)
                .Select(_fieldContentTypeIconResolver.Convert)
                .BindTo(this, t => t.FieldIcon, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

            this.WhenAnyValue(x => x._issueFieldTemplate.Property)
                .BindTo(this, t => t.FieldTitle, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }

        [Reactive]
        public IFontBasedIcon FieldIcon { get; private set; }

        [Reactive]
        public string FieldTitle { get; private set; }

        /// <summary>
        /// Internal, so only code in this assembly can read the wrapped template.
        /// </summary>
        internal IIssueFieldTemplate IssueFieldTemplate => _issueFieldTemplate;
    }
}
