/*
 * Copies field values into an issue being edited from another issue with the same template code,
 * either one the user picks or the first match a search returns. The constructor keeps a non-empty
 * set of issue contexts that share one issue profile: the first context's issue supplies the
 * template code and subcategory, and every context's issue id is excluded from candidates. The
 * picker path shows a modal picker, then a modal editor that reports the chosen fields through a
 * subject. The last-instance path searches, builds per-field autofill view models and tries each
 * copy without any UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Search;
using Common.Extension;
using Common.Query;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Implementation.Business.Search;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Picker;
using Presentation.ViewModel.Picker.Issue;
using Presentation.ViewModel.UnifiedSearch.Filter;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit.AutoFill
{
public class IssueAutoFillService : IIssueAutoFillService
{
    private readonly INavigationService _navigationService;
    private readonly IIssueSearchService _issueSearchService;
    private readonly Func<ISearchWithFieldFilterBuilder<IIssue>> _filterBuilderFactory;
    private readonly Func<IssuePickerViewModel.PickerOptions?, IssuePickerViewModel> _issuePickerViewModelFactory;
    private readonly
        Func<IEnumerable<BaseIssueEditFieldViewModel>, IIssue, IObserver<IEnumerable<BaseIssueEditFieldViewModel>>,
            IssueAutoFillEditorViewModel> _issueAutoFillViewModelFactory;
    private readonly Func<IIssueAutoFillEditorViewModelDelegate> _issueAutoFillEditorViewModelDelegateFactory;
    private readonly IReadOnlyList<IIssueContext> _issueContexts;

    public IssueAutoFillService(INavigationService navigationService, IIssueSearchService issueSearchService,
        Func<ISearchWithFieldFilterBuilder<IIssue>> filterBuilderFactory,
        Func<IssuePickerViewModel.PickerOptions?, IssuePickerViewModel> issuePickerViewModelFactory,
        Func<IEnumerable<BaseIssueEditFieldViewModel>, IIssue, IObserver<IEnumerable<BaseIssueEditFieldViewModel>>,
            IssueAutoFillEditorViewModel> issueAutoFillViewModelFactory,
        Func<IIssueAutoFillEditorViewModelDelegate> issueAutoFillEditorViewModelDelegateFactory,
        IEnumerable<IIssueContext> issueContexts)
    {
        navigationService.AssertNotNull(nameof(navigationService));
        issueSearchService.AssertNotNull(nameof(issueSearchService));
        filterBuilderFactory.AssertNotNull(nameof(filterBuilderFactory));
        issuePickerViewModelFactory.AssertNotNull(nameof(issuePickerViewModelFactory));
        issueAutoFillViewModelFactory.AssertNotNull(nameof(issueAutoFillViewModelFactory));
        issueAutoFillEditorViewModelDelegateFactory.AssertNotNull(nameof(issueAutoFillEditorViewModelDelegateFactory));
        issueContexts.AssertNotNull(nameof(issueContexts));
        // Requires at least one context, because later code calls First() on the contexts without
        // a fallback.
        issueContexts.Assert(nameof(issueContexts), e => e.Any(), "");
        // All contexts must share one profile id: profiles A and A give a distinct count of 1 and
        // pass, while A and B give 2 and fail.
        issueContexts.Assert(nameof(issueContexts), e => e.DistinctBy(ctx => ctx.Issue.IssueProfile.Id).Count() == 1, "");

        _navigationService = navigationService;
        _issueSearchService = issueSearchService;
        _filterBuilderFactory = filterBuilderFactory;
        _issuePickerViewModelFactory = issuePickerViewModelFactory;
        _issueAutoFillViewModelFactory = issueAutoFillViewModelFactory;
        _issueAutoFillEditorViewModelDelegateFactory = issueAutoFillEditorViewModelDelegateFactory;
        // The sequence is copied to a list so that the search and the picker delegate, which both
        // enumerate it repeatedly, see the same contexts.
        _issueContexts = issueContexts.ToList();
    }

    public async Task<IEnumerable<BaseIssueEditFieldViewModel>> AutoFillFieldsAsync(
        IEnumerable<BaseIssueEditFieldViewModel> issueFields)
    {
        issueFields.AssertNotNull(nameof(issueFields));

        // This issue only seeds the picker's subcategory; it is replaced by the picked issue once
        // a value is set.
        var issueToCopyFrom = _issueContexts.First().Issue;

        var issuePickerViewModel = _issuePickerViewModelFactory.Invoke(IssuePickerViewModel.PickerOptions.From(
            Strings.IssueAutoFillIssuePickerTitle,
            issueToCopyFrom.IssueTemplate.Subcategory,
            new IssuePickerDelegate(_filterBuilderFactory, _issueContexts)));

        // Subscribing before the picker is presented means an action emitted while the modal is
        // open is still captured.
        var actionTask = issuePickerViewModel.ActionObservable.FirstAsync().ToTask();

        await _navigationService.PresentModalAsync(issuePickerViewModel);

        var action = await actionTask;

        // Waits until the picker reports it is no longer shown, so the editor modal is presented
        // only after the picker has gone.
        await issuePickerViewModel.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstAsync();

        // Any action other than Set ends the flow with an empty result and no editor.
        if (action.Action != DataInputResultAction.Set)
        {
            return Enumerable.Empty<BaseIssueEditFieldViewModel>();
        }

        issueToCopyFrom = action.Value.Context.Issue;

        // The subject does not replay, so the task subscribes before the editor is presented; the
        // editor pushes the final fields into the subject it receives as an observer.
        var completionSubject = new Subject<IEnumerable<BaseIssueEditFieldViewModel>>();
        var issueAutoFillViewModelTask = completionSubject.FirstAsync().ToTask();

        await _navigationService.PresentModalAsync(
            () => _issueAutoFillViewModelFactory.Invoke(issueFields, issueToCopyFrom, completionSubject));

        var issueEditFieldViewModels = await issueAutoFillViewModelTask;

        // The editor is popped only after it has produced its result.
        await _navigationService.PopNavigationStackAsync();

        return issueEditFieldViewModels;
    }

    /// <summary>
    /// Each call runs a new search and emits true when it finds an issue.
    /// </summary>
    public IObservable<bool> CanAutofillFieldsWithLastIssueInstance() =>
        GetLastIssueInstanceAsync().ToObservable().Select(x => x != null);

    public async Task<IEnumerable<BaseIssueEditFieldViewModel>> AutoFillFieldsWithLastIssueInstanceAsync(
        IEnumerable<BaseIssueEditFieldViewModel> issueFields)
    {
        issueFields.AssertNotNull(nameof(issueFields));

        // An empty field list returns before any search is run.
        if (!issueFields.Any())
        {
            return Enumerable.Empty<BaseIssueEditFieldViewModel>();
        }

        var issueToCopyFrom = await GetLastIssueInstanceAsync();

        if (issueToCopyFrom == null)
        {
            return Enumerable.Empty<BaseIssueEditFieldViewModel>();
        }

        var issueAutoFill = _issueAutoFillEditorViewModelDelegateFactory.Invoke();

        using var disposables = new CompositeDisposable();
        // Only the first emitted list is used; each view model is tied to the disposable, so all
        // are disposed when this method returns.
        var results = (await issueAutoFill.ObserveIssueAutoFillFieldViewModels(issueFields, issueToCopyFrom)
                .FirstOrDefaultAsync()).ToList()
            .Select(vm => vm.DisposeWith(disposables)).ToList();

        var ret = new List<BaseIssueEditFieldViewModel>();
        // Field template ids must be unique, because ToDictionary throws on a duplicate key.
        var fieldViewModelsByTemplateId = issueFields.ToDictionary(vm => vm.IssueFieldTemplate.Id);

        foreach (var result in results)
        {
            // Copies run one at a time, in result order.
            var autofilled = await result.TrySetCopiedValueAsync();

            // The caller's own view models are returned, not the autofill ones, and only for
            // copies that succeeded; for example, three fields with two successful copies return
            // two.
            if (autofilled && fieldViewModelsByTemplateId.TryGetValue(result.IssueFieldTemplate.Id, out var viewModel))
            {
                ret.Add(viewModel);
            }
        }

        return ret;
    }

    /// <summary>
    /// Excludes the context issues, restricts to the first context's template code, and returns the
    /// issue of the first search hit, or null when there is none.
    /// </summary>
    private async Task<IIssue> GetLastIssueInstanceAsync()
    {
        var builder = _filterBuilderFactory.Invoke();

        builder = FilterOutIssues(builder, _issueContexts.Select(ctx => ctx.Issue));

        builder = RestrictToTemplateCode(builder, _issueContexts.Select(ctx => ctx.Issue).First());

        return (await _issueSearchService.SearchIssuesAsync(builder.Build())).FirstOrDefault()?.Issue;
    }

    private static ISearchWithFieldFilterBuilder<IIssue> RestrictToTemplateCode(
        ISearchWithFieldFilterBuilder<IIssue> builder, IIssue issueToMatch)
    {
        // Starting from True lets each And narrow the filter into a plain conjunction.
        var filter = PredicateBuilder.True<IIssue>();

        var templateCode = issueToMatch.IssueTemplate.Code;
        // The code is read into a local so the expression compares against that value rather than
        // a path through issueToMatch.
        filter = filter.And(i => i.IssueTemplate.Code == templateCode);

        builder.AddAttributeFilter(filter);

        return builder;
    }


    private static ISearchWithFieldFilterBuilder<IIssue> FilterOutIssues(
        ISearchWithFieldFilterBuilder<IIssue> builder, IEnumerable<IIssue> issuesToMatch)
    {
        var filter = PredicateBuilder.True<IIssue>();

        // With no issues, the filter stays True and excludes nothing.
        foreach (var issueToMatch in issuesToMatch)
        {
            // Each pass copies the id into a fresh local so every lambda keeps its own value: ids
            // 7 and 9 give i.Id != 7 && i.Id != 9.
            var issueId = issueToMatch.Id;
            filter = filter.And(i => i.Id != issueId);
        }

        builder.AddAttributeFilter(filter);

        return builder;
    }

    /// <summary>
    /// Narrows the picker's search in the same way as the last-instance search, and preselects the
    /// shared issue profile in the profile filter.
    /// </summary>
    private class IssuePickerDelegate : IUnifiedSearchPickerDelegate<IIssue>
    {
        private readonly Func<ISearchWithFieldFilterBuilder<IIssue>> _filterBuilderFactory;
        private readonly IReadOnlyList<IIssueContext> _issueContexts;

        public IssuePickerDelegate(Func<ISearchWithFieldFilterBuilder<IIssue>> filterBuilderFactory,
            IReadOnlyList<IIssueContext> issueContexts)
        {
            _filterBuilderFactory = filterBuilderFactory;
            _issueContexts = issueContexts;
        }

        public ISearchWithFieldFilter<IIssue> DecorateSearchFilter(ISearchWithFieldFilter<IIssue> filter)
        {
            var builder = _filterBuilderFactory.Invoke();

            builder = FilterOutIssues(builder, _issueContexts.Select(ctx => ctx.Issue));

            builder = RestrictToTemplateCode(builder, _issueContexts.Select(ctx => ctx.Issue).First());

            // The user's filter and these restrictions are combined, so results must satisfy both.
            return new SearchWithFieldFilterComposite<IIssue>(filter, builder.Build());
        }

        /// <summary>
        /// ToList makes the selection changes happen once, at call time, rather than on every
        /// enumeration.
        /// </summary>
        public IEnumerable<FilterViewModel> DecorateUnifiedSearchFilterViewModels(
            IEnumerable<FilterViewModel> filterViewModels) =>
            filterViewModels.Select(f =>
            {
                // Only the filter with id "issueProfile" of the grouped enum type is changed; all
                // others are returned unchanged.
                if (f.Id == "issueProfile")
                {
                    if (f is GroupedEnumMultiValueFilterViewModel groupedEnumMultiValueFilterViewModel)
                    {
                        var issueProfileId =
                            _issueContexts.Select(ctx => ctx.Issue.IssueProfile.Id).First();

                        // Flattens the groups and finds the value whose id equals the profile id
                        // that every context shares.
                        var allIssueForProfileEnumValueViewModel = groupedEnumMultiValueFilterViewModel.EnumValues
                            .SelectMany(x => x)
                            .FirstOrDefault(x => x.Id == issueProfileId);

                        // The value is added only when it is missing, so repeated calls do not
                        // select it twice.
                        if (allIssueForProfileEnumValueViewModel != null &&
                            !groupedEnumMultiValueFilterViewModel.SelectedValues.Contains(
                                allIssueForProfileEnumValueViewModel))
                        {
                            groupedEnumMultiValueFilterViewModel.SelectedValues.Add(allIssueForProfileEnumValueViewModel);
                        }

                        // The filter is enabled even when no matching profile value exists.
                        groupedEnumMultiValueFilterViewModel.IsEnabled = true;
                    }
                }

                return f;
            }).ToList();
    }
}
}
