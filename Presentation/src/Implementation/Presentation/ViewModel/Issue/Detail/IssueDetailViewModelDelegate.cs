/*
 * Builds the field view models for an issue's detail view and keeps the history-aware ones
 * updated. The display field templates of the issue's template are fetched, sorted by Sort and
 * mapped to a view model type by template kind and, for issue field templates, by content type.
 * ObserveIssueDetailFieldViewModels emits the built list once. If any emitted view model takes
 * field history and has an IssueFieldTemplate, it then subscribes to the issue's latest field
 * histories and pushes each matching history into that view model on the main-thread scheduler.
 * Both subscriptions share one CompositeDisposable, so disposing the caller's subscription also
 * ends the history updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.Issue.Detail.Field;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.Detail
{
    /// <summary>
    /// Chooses and builds per-field view models through injected factory delegates and forwards
    /// field history changes to them.
    /// </summary>
    public class IssueDetailViewModelDelegate : IIssueDetailViewModelDelegate
    {
        private readonly ILogger _logger;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IIssueService _issueService;
        private readonly IIssueFieldService _issueFieldService;

        /// <summary>
        /// Only the separator and text factories accept the base IIssueDisplayFieldTemplate. The
        /// image, checkbox, pass/fail/NA and link factories need an
        /// IIssueFieldDisplayFieldTemplate.
        /// </summary>
        private readonly Func<IIssueContext, IIssueDisplayFieldTemplate, IssueDetailSeparatorFieldViewModel>
            _issueDetailSeparatorFieldViewModelFactory;

        private readonly Func<IIssueContext, IIssueDisplayFieldTemplate, IssueDetailTextFieldViewModel>
            _issueDetailTextFieldViewModelFactory;

        private readonly Func<IIssueContext, IIssueFieldDisplayFieldTemplate, IssueDetailImageFieldViewModel>
            _issueDetailImageFieldViewModelFactory;

        private readonly Func<IIssueContext, IIssueFieldDisplayFieldTemplate, IssueDetailCheckboxFieldViewModel>
            _issueDetailCheckboxFieldViewModelFactory;

        private readonly Func<IIssueContext, IIssueFieldDisplayFieldTemplate, IssueDetailPassFailNaFieldViewModel>
            _issueDetailPassFailNaFieldViewModelFactory;

        private readonly Func<IIssueContext, IIssueFieldDisplayFieldTemplate, IssueDetailLinkFieldViewModel>
            _issueDetailLinkFieldViewModelFactory;

        public IssueDetailViewModelDelegate(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IIssueService issueService,
            IIssueFieldService issueFieldService,
            Func<IIssueContext, IIssueDisplayFieldTemplate, IssueDetailSeparatorFieldViewModel>
                issueDetailSeparatorFieldViewModelFactory,
            Func<IIssueContext, IIssueDisplayFieldTemplate, IssueDetailTextFieldViewModel>
                issueDetailTextFieldViewModelFactory,
            Func<IIssueContext, IIssueFieldDisplayFieldTemplate, IssueDetailImageFieldViewModel>
                issueDetailImageFieldViewModelFactory,
            Func<IIssueContext, IIssueFieldDisplayFieldTemplate, IssueDetailCheckboxFieldViewModel>
                issueDetailCheckboxFieldViewModelFactory,
            Func<IIssueContext, IIssueFieldDisplayFieldTemplate, IssueDetailPassFailNaFieldViewModel>
                issueDetailPassFailNaFieldViewModelFactory,
            Func<IIssueContext, IIssueFieldDisplayFieldTemplate, IssueDetailLinkFieldViewModel>
                issueDetailLinkFieldViewModelFactory)
        {
            // Every dependency goes through AssertNotNull before any field is assigned.
            logger.AssertNotNull(nameof(logger));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            issueService.AssertNotNull(nameof(issueService));
            issueFieldService.AssertNotNull(nameof(issueFieldService));
            issueDetailSeparatorFieldViewModelFactory.AssertNotNull(nameof(issueDetailSeparatorFieldViewModelFactory));
            issueDetailTextFieldViewModelFactory.AssertNotNull(nameof(issueDetailTextFieldViewModelFactory));
            issueDetailImageFieldViewModelFactory.AssertNotNull(nameof(issueDetailImageFieldViewModelFactory));
            issueDetailCheckboxFieldViewModelFactory.AssertNotNull(nameof(issueDetailCheckboxFieldViewModelFactory));
            issueDetailPassFailNaFieldViewModelFactory.AssertNotNull(nameof(issueDetailPassFailNaFieldViewModelFactory));
            issueDetailLinkFieldViewModelFactory.AssertNotNull(nameof(issueDetailLinkFieldViewModelFactory));

            _logger = logger;
            _schedulerProvider = schedulerProvider;
            _issueService = issueService;
            _issueFieldService = issueFieldService;
            _issueDetailSeparatorFieldViewModelFactory = issueDetailSeparatorFieldViewModelFactory;
            _issueDetailTextFieldViewModelFactory = issueDetailTextFieldViewModelFactory;
            _issueDetailImageFieldViewModelFactory = issueDetailImageFieldViewModelFactory;
            _issueDetailCheckboxFieldViewModelFactory = issueDetailCheckboxFieldViewModelFactory;
            _issueDetailPassFailNaFieldViewModelFactory = issueDetailPassFailNaFieldViewModelFactory;
            _issueDetailLinkFieldViewModelFactory = issueDetailLinkFieldViewModelFactory;
        }

        /// <summary>
        /// Observable.Create runs its body once per subscriber, so each subscription fetches the
        /// templates again and gets new view model instances. Only OnNext is ever called on the
        /// observer here.
        /// </summary>
        public IObservable<IEnumerable<BaseIssueDetailFieldViewModel>> ObserveIssueDetailFieldViewModels(
            IIssueContext issueContext) =>
            Observable.Create<IEnumerable<BaseIssueDetailFieldViewModel>>(obs =>
            {
                // Holds both the build subscription and the history subscription. Returning it
                // ties the lifetime of both to the caller's subscription.
                var disposables = new CompositeDisposable();

                // The task is turned into an observable that yields the single finished list.
                GetFieldViewModelAsync(issueContext)
                    .ToObservable()
                    .Subscribe(fieldViewModels =>
                    {
                        // The list goes out before the history subscription starts, so the
                        // subscriber holds the same instances that later receive UpdateFrom calls.
                        obs.OnNext(fieldViewModels);

                        // The property pattern `{ }` only matches a non-null IssueFieldTemplate,
                        // so the Id lookup below cannot hit a null template. ToList fixes the set
                        // once instead of re-filtering on every history emission.
                        var fieldHistoryIssueDetailFieldViewModel = fieldViewModels
                            .Where(vm => vm is IFieldHistoryIssueDetailFieldViewModel {IssueFieldTemplate: { }})
                            .Cast<IFieldHistoryIssueDetailFieldViewModel>()
                            .ToList();

                        // Without any history-aware view model, the issue's field history is not
                        // observed at all.
                        if (fieldHistoryIssueDetailFieldViewModel.Any())
                        {
                            // Histories for all templates of this issue are requested, with a 250
                            // ms TimeSpan passed to the service. ObserveOn makes every UpdateFrom
                            // call run on the main-thread scheduler.
                            _issueFieldService.ObserveIssueFieldLatestHistoryAllTemplates(issueContext.Issue,
                                    TimeSpan.FromMilliseconds(250))
                                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                                .Subscribe(fieldHistories =>
                                {
                                    // Each emission is looked up by IssueFieldTemplate.Id. View
                                    // models with no entry in that emission keep their current
                                    // state.
                                    foreach (var fieldHistoryViewModel in
                                        fieldHistoryIssueDetailFieldViewModel)
                                    {
                                        if (fieldHistories.TryGetValue(
                                            fieldHistoryViewModel.IssueFieldTemplate.Id,
                                            out var fieldHistory))
                                        {
                                            fieldHistoryViewModel.UpdateFrom(fieldHistory);
                                        }
                                    }
                                })
                                .DisposeWith(disposables);
                        }
                    })
                    .DisposeWith(disposables);

                return disposables;
            });

        /// <summary>
        /// Returns the view models in display order. Errors are logged rather than thrown, so the
        /// result may hold fewer view models than there are templates.
        /// </summary>
        private async Task<IEnumerable<BaseIssueDetailFieldViewModel>> GetFieldViewModelAsync(
            IIssueContext issueContext)
        {
            // Created outside the try so that view models built before a failure are still
            // returned.
            var fieldViewModels = new List<BaseIssueDetailFieldViewModel>();

            try
            {
                // OrderBy is a stable sort. For example, templates arriving with Sort 3, 1, 1 come
                // out as the two 1s, in their original order, followed by the 3.
                foreach (var issueDisplayFieldTemplate in (await _issueService
                        .GetIssueDisplayFieldTemplatesAsync(issueContext.Issue.IssueTemplate))
                    .OrderBy(t => t.Sort))
                {
                    // Cases are tested in order. A template implementing more than one of these
                    // interfaces is handled by the first match. A template matching none of the
                    // three cases is skipped without a log entry.
                    switch (issueDisplayFieldTemplate)
                    {
                        case IIssueAttributeDisplayFieldTemplate issueAttributeDisplayFieldTemplate:
                            fieldViewModels.Add(
                                _issueDetailTextFieldViewModelFactory(issueContext, issueAttributeDisplayFieldTemplate));
                            break;
                        case IIssueFieldDisplayFieldTemplate issueFieldDisplayFieldTemplate:
                            switch (issueFieldDisplayFieldTemplate.FieldTemplate)
                            {
                                // A field display template without a FieldTemplate becomes a
                                // separator. It is passed as the base type because the separator
                                // factory takes that type.
                                case null:
                                    fieldViewModels.Add(_issueDetailSeparatorFieldViewModelFactory(issueContext,
                                        issueDisplayFieldTemplate));
                                    break;
                                case {ContentType: IssueFieldTemplateContentType.Checkbox}:
                                    fieldViewModels.Add(_issueDetailCheckboxFieldViewModelFactory(issueContext,
                                        issueFieldDisplayFieldTemplate));
                                    break;
                                // All of these content types share the text view model. Adding a
                                // content type to this list is enough to show it as text.
                                case {ContentType: IssueFieldTemplateContentType.Integer}:
                                case {ContentType: IssueFieldTemplateContentType.Text}:
                                case {ContentType: IssueFieldTemplateContentType.DateTime}:
                                case {ContentType: IssueFieldTemplateContentType.Date}:
                                case {ContentType: IssueFieldTemplateContentType.Time}:
                                case {ContentType: IssueFieldTemplateContentType.Decimal}:
                                case {ContentType: IssueFieldTemplateContentType.List}:
                                case {ContentType: IssueFieldTemplateContentType.MultiSelect}:
                                case {ContentType: IssueFieldTemplateContentType.WorkLocation}:
                                case {ContentType: IssueFieldTemplateContentType.WorkLocationSelect}:
                                case {ContentType: IssueFieldTemplateContentType.UserList}:
                                case {ContentType: IssueFieldTemplateContentType.TeamList}:
                                case {ContentType: IssueFieldTemplateContentType.SiteLocationNumber}:
                                case {ContentType: IssueFieldTemplateContentType.TextMultiLine}:
                                case {ContentType: IssueFieldTemplateContentType.Email}:
                                case {ContentType: IssueFieldTemplateContentType.Roof}:
                                case {ContentType: IssueFieldTemplateContentType.Url}:
                                case {ContentType: IssueFieldTemplateContentType.Telephone}:
                                    fieldViewModels.Add(_issueDetailTextFieldViewModelFactory(issueContext,
                                        issueFieldDisplayFieldTemplate));
                                    break;
                                case {ContentType: IssueFieldTemplateContentType.PassFailNa}:
                                    fieldViewModels.Add(_issueDetailPassFailNaFieldViewModelFactory(issueContext,
                                        issueFieldDisplayFieldTemplate));
                                    break;
                                // Image, signature and read-only image fields share the image view
                                // model.
                                case {ContentType: IssueFieldTemplateContentType.Image}:
                                case {ContentType: IssueFieldTemplateContentType.Signature}:
                                case {ContentType: IssueFieldTemplateContentType.ReadOnlyImage}:
                                    fieldViewModels.Add(_issueDetailImageFieldViewModelFactory(issueContext,
                                        issueFieldDisplayFieldTemplate));
                                    break;
                                case {ContentType: IssueFieldTemplateContentType.Link}:
                                    fieldViewModels.Add(_issueDetailLinkFieldViewModelFactory(issueContext,
                                        issueFieldDisplayFieldTemplate));
                                    break;
                                // Content types not listed above are logged and left out of the
                                // list. FieldTemplate cannot be null here because the null case is
                                // matched earlier.
                                default:
                                    _logger.Warn(
                                        $"Unknown content type for field template {issueFieldDisplayFieldTemplate.FieldTemplate?.Id}");
                                    break;
                            }

                            break;
                        // Text display templates also use the text view model factory.
                        case IIssueTextDisplayFieldTemplate issueTextDisplayFieldTemplate:
                            fieldViewModels.Add(
                                _issueDetailTextFieldViewModelFactory(issueContext, issueTextDisplayFieldTemplate));
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the template fetch or from a factory stops the loop. For
                // example, a failure on the fourth template returns the three view models already
                // added.
                _logger.Error(e);
            }

            // An issue template with no display field templates yields an empty list, which is
            // still emitted once to the subscriber.
            return fieldViewModels;
        }
    }
}
