/*
 * Shows a field's link references as one summary row per referenced issue. From a row, the user
 * can drill down to a specific reference and then to the issue's detail. Transform collapses the
 * shared reference list into sorted summaries. OnItemSelectedAsync re-reads that list to offer the
 * chosen issue's references in a filterable picker, using the nested option type. Summaries live
 * as long as this view model, while the picker's subscriptions last for one selection only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
using Business.Contract.Service.LinkField;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension.Entity.Issue;
using Presentation.Implementation.Context;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.Picker;
using Presentation.Resources.i18n;
using ReactiveUI;

namespace Presentation.ViewModel.LinkField.Reference
{
	public class IssueReferenceListViewModel : BaseReferenceListViewModel<IssueSummaryViewModel, IIssueLinkReference>
	{
		private readonly Func<IIssueContext, IssueSummaryViewModel> _issueSummaryViewModelFactory;
		private readonly Func<ReadOnlyObservableCollection<IssueLinkReferenceOption>, PickerViewModel.PickerOptions?, PickerViewModel<IssueLinkReferenceOption>> _issueLinkReferenceOptionPickerViewModelFactory;
		private readonly Func<IIssueContext, IssueDetailViewModel.IssueDetailOptions?, IssueDetailViewModel> _issueDetailViewModelFactory;

		public IssueReferenceListViewModel(
			ILogger logger,
			ISchedulerProvider schedulerProvider,
			IEventTracker eventTracker,
			IErrorTracker errorTracker,
			INavigationService navigationService,
			ISubcategory subcategory, 
			IObservableList<IIssueLinkReference> linkReferenceObservableList,
			Func<IIssueContext, IssueSummaryViewModel> issueSummaryViewModelFactory,
			Func<ReadOnlyObservableCollection<IssueLinkReferenceOption>, PickerViewModel.PickerOptions?, PickerViewModel<IssueLinkReferenceOption>> issueLinkReferenceOptionPickerViewModelFactory,
			Func<IIssueContext, IssueDetailViewModel.IssueDetailOptions?, IssueDetailViewModel> issueDetailViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker, navigationService, subcategory, linkReferenceObservableList)
		{
			issueSummaryViewModelFactory.AssertNotNull(nameof(issueSummaryViewModelFactory));
			issueLinkReferenceOptionPickerViewModelFactory.AssertNotNull(nameof(issueLinkReferenceOptionPickerViewModelFactory));
			issueDetailViewModelFactory.AssertNotNull(nameof(issueDetailViewModelFactory));

			_issueSummaryViewModelFactory = issueSummaryViewModelFactory;
			_issueLinkReferenceOptionPickerViewModelFactory = issueLinkReferenceOptionPickerViewModelFactory;
			_issueDetailViewModelFactory = issueDetailViewModelFactory;
		}

		/// <summary>
		/// Groups references by parent issue id, so an issue referenced from several fields yields
		/// a single row. It then picks one representative reference per group and orders the rows
		/// by that representative's dates. The anonymous intermediate keeps the dates beside the
		/// view model for the sort, and the final Transform drops them.
		/// </summary>
		protected override IObservable<IChangeSet<IssueSummaryViewModel>> Transform(IObservable<IChangeSet<IIssueLinkReference>> observable)
		{
			// A missing received date maps to DateTimeOffset.MaxValue, so unreceived references
			// rank ahead of received ones, with ties broken by the newer created date. Example: A
			// received early, B received later and C not received order as C, B, A, so C supplies
			// the summary's drawing, location and issue.
			return observable
			       .GroupOn(lr => lr.ParentItem.Id)
			       .Transform(g =>
			       {
				       // We take one reference and create the summary. As a group, we need to find a reference which has the data filled if we can.
				       // If we have multiple references that have data filled, we need to find the most recent.
				       var referenceWithMostData = g.List.Items
				                                    .OrderByDescending(x => x.ReferenceReceivedDate ?? DateTimeOffset.MaxValue)
				                                    .ThenByDescending(x => x.ReferenceCreatedDate)
				                                    .FirstOrDefault();

					   // Each summary is added to this view model's Disposables, so it lives until
					   // the whole list is disposed. Sort reuses the in-group ordering across
					   // groups, through a dynamic comparer because the element type is anonymous.
					   return new
					   {
						   Item = _issueSummaryViewModelFactory(new IssueContext { Drawing = referenceWithMostData.Drawing, Location = referenceWithMostData.Location, Issue = referenceWithMostData.ParentItem }).DisposeWith(Disposables),
						   MostRecentReferenceReceivedDate = referenceWithMostData.ReferenceReceivedDate,
						   MostRecentReferenceCreatedDate = referenceWithMostData.ReferenceCreatedDate
					   };
			       })
			       .Sort(SortExpressionComparer<dynamic>.Descending(x => x.MostRecentReferenceReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(x => x.MostRecentReferenceCreatedDate))
			       .Transform(x => x.Item);
		}

		/// <summary>
		/// Collects every reference to the chosen row's issue and lets the user pick one in a modal
		/// picker. On a Set result it opens the issue detail with that reference's drawing and
		/// location.
		/// </summary>
		protected override async Task OnItemSelectedAsync(IssueSummaryViewModel item)
		{
			if (item == null)
			{
				return;
			}

			var selectedIssue = item.Context.Issue;
			EventTracker.UserEvent($"Issue selected {selectedIssue.ToLogString()}");

			// Snapshot taken at selection time, so later changes to the shared list do not reach
			// the open picker.
			var itemList = LinkReferenceObservableList.Items.Where(i => i.ParentItem.Id == selectedIssue.Id).ToList();
			EventTracker.UserEvent($"User should pick one of the {itemList.Count} reference(s) from the selected issue");

			var linkReferenceOptions = itemList.Select(r => new IssueLinkReferenceOption(r));
			var issueLinkReferenceObservableCollection = new ObservableCollectionExtended<IssueLinkReferenceOption>(linkReferenceOptions);

			// These subscriptions are disposed when the block exits, after the detail modal is
			// awaited or on an early return.
			using (var disposables = new CompositeDisposable())
			{
				var filteredIssueLinkReferenceOptionSourceList = new SourceList<IssueLinkReferenceOption>();
				var filterText = new BehaviorSubject<string>(string.Empty);

				// BehaviorSubject replays its current value on subscribe, so this runs at once
				// with an empty filter and fills the list before the picker exists. Each text
				// later pushed through the picker options reruns it.
				filterText.Subscribe(filterText =>
				{
					filteredIssueLinkReferenceOptionSourceList.Edit(l =>
					{
						l.Clear();
						// Clear plus AddRange inside one Edit emits a single change set per filter
						// change. Matching is a case-insensitive substring test on Text, ordered
						// by the template's Sort value.
						l.AddRange(issueLinkReferenceObservableCollection.Where(o => string.IsNullOrEmpty(filterText) || o.Text.Contains(filterText, StringComparison.OrdinalIgnoreCase)).OrderBy(x => x.Option.ParentFieldTemplate.Sort));
					});
				}).DisposeWith(disposables);

				filteredIssueLinkReferenceOptionSourceList.Connect()
				                                          .ObserveOn(SchedulerProvider.MainThreadScheduler)
				                                          .Bind(out var issueLinkReferenceOptionObservableCollection)
				                                          .Subscribe()
				                                          .DisposeWith(disposables);
				
				// Create a LinkReferencePickerViewModel inject the issueLinkReferenceOptionObservableCollection into it and present it.
			    var linkReferencePickerViewModel = _issueLinkReferenceOptionPickerViewModelFactory(issueLinkReferenceOptionObservableCollection, PickerViewModel.PickerOptions.From(Strings.LinkReferenceMultiIssueFieldPickerViewTitle, filterText));
			    // The task is created before presenting, so an action emitted while the modal
			    // opens is not missed.
			    var linkReferenceTask = linkReferencePickerViewModel.ActionObservable.FirstAsync().ToTask();
			    await NavigationService.PresentModalAsync(linkReferencePickerViewModel);
			    var result = await linkReferenceTask;
			    // Waits until the picker has closed, so the detail modal is not stacked on a
			    // picker still on screen.
			    await linkReferencePickerViewModel.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstAsync().ToTask();
			    
			    // Any action other than Set ends the flow without opening the detail.
			    if (result.Action != DataInputResultAction.Set)
			    {
				    return;
			    }

				var linkReference = result.Value.Option;
				EventTracker.UserEvent($"Link reference selected: {linkReference.ParentItem.ToLogString()}, [{linkReference.ParentFieldTemplate.ToLogString()}]");
				
				await NavigationService.PresentModalAsync(() => _issueDetailViewModelFactory(new IssueContext { Drawing = linkReference.Drawing, Location = linkReference.Location, Issue = linkReference.ParentItem }, IssueDetailViewModel.IssueDetailOptions.From()));
			}
		}
		
		/// <summary>
		/// Adapts one link reference as a picker option whose id is the field template id. It keeps
		/// the reference so it can be read back after selection.
		/// </summary>
		public class IssueLinkReferenceOption : ReactiveObject, IOptionViewModel
		{
			private readonly IIssueLinkReference _option;

			internal IssueLinkReferenceOption(IIssueLinkReference option)
			{
				_option = option;
			}
			
			public string Id => _option.ParentFieldTemplate.Id;
			/// <summary>
			/// Uses the untitled title when Property is null or empty, and the filter matches
			/// against this text.
			/// </summary>
			public string Text => !string.IsNullOrEmpty(_option.ParentFieldTemplate.Property) ? _option.ParentFieldTemplate.Property : Strings.UntitledFieldTemplateTitle;
			internal IIssueLinkReference Option => _option;
			public override string ToString() => Option.ToString();
		}
	}
}
