/*
 * Lists the processes that a subcategory's form link references point to, with one summary per
 * process, and lets the user drill from a process into the specific referencing form field.
 * Transform groups the incoming references by process id and builds each process summary from the
 * group's most recent reference, ordering summaries by that reference's dates. Selecting a summary
 * snapshots the inherited LinkReferenceObservableList for that process, shows the references in a
 * grouped, filterable picker (one group per parent form), and, if an option is set, opens the form
 * viewer focused on the referencing field. OpenProcessCommand separately presents the process
 * detail view for a summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Process;
using Business.Contract.Service.LinkField;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Alias;
using DynamicData.Binding;
using Presentation.Contract.Context;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Extension.Entity.Form;
using Presentation.Extension.Entity.Process;
using Presentation.Implementation.Context;
using Presentation.Resources.i18n;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.Picker;
using Presentation.ViewModel.Process.Detail;
using Presentation.ViewModel.Process.Summary;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.LinkField.Reference
{
    public class ProcessReferenceListViewModel : BaseReferenceListViewModel<ProcessSummaryViewModel, IFormLinkReference>
    {
        /// <summary>
        /// Adapts a link reference to a picker option. Both Id and Text come from the parent field
        /// template, so the option is identified by the field that holds the link rather than by
        /// the reference itself.
        /// </summary>
        public class FormLinkReferenceOption : ReactiveObject, IOptionViewModel
        {
            private readonly IFormLinkReference _option;

            internal FormLinkReferenceOption(IFormLinkReference option)
            {
                _option = option;
            }

            public string Id => _option.ParentFieldTemplate.Id;
            /// <summary>
            /// An empty or null Property falls back to the localized untitled title, so the picker
            /// never shows a blank row.
            /// </summary>
            public string Text => string.IsNullOrEmpty(_option.ParentFieldTemplate.Property) ? Strings.UntitledFieldTemplateTitle : _option.ParentFieldTemplate.Property;

            /// <summary>
            /// Lets the selection handler recover the underlying reference from the option the
            /// picker returns.
            /// </summary>
            internal IFormLinkReference Option => _option;

            public override string ToString()
            {
                return Option.ToString();
            }
        }

        private readonly Func<IProcessContext, ProcessSummaryViewModel> _processSummaryViewModelFactory;
        private readonly Func<IFormContext, FormViewerOptions?, FormViewerViewModel> _formViewerViewModelFactory;

        /// <summary>
        /// Invoked once per selection to build a new picker over the filtered grouped collection.
        /// </summary>
        private readonly Func<ReadOnlyObservableCollection<IGrouping<string, FormLinkReferenceOption>>,
            GroupedPickerViewModel.GroupedPickerOptions?, GroupedPickerViewModel<FormLinkReferenceOption>>
            _formLinkReferenceOptionGroupedPickerViewModelFactory;
            
        private readonly Func<IProcessContext, ProcessDetailViewModel.ProcessDetailOptions?, ProcessDetailViewModel>
            _processDetailViewModelFactory;
        private readonly ReactiveCommand<ProcessSummaryViewModel, Unit> _openProcessCommand;

        public ProcessReferenceListViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            ISubcategory subcategory,
            IObservableList<IFormLinkReference> linkReferenceObservableList,
            Func<IProcessContext, ProcessSummaryViewModel> processSummaryViewModelFactory,
            Func<IFormContext, FormViewerOptions?, FormViewerViewModel> formViewerViewModelFactory,
            Func<ReadOnlyObservableCollection<IGrouping<string, FormLinkReferenceOption>>, GroupedPickerViewModel.GroupedPickerOptions?, GroupedPickerViewModel<FormLinkReferenceOption>> formLinkReferenceOptionGroupedPickerViewModelFactory,
            Func<IProcessContext, ProcessDetailViewModel.ProcessDetailOptions?, ProcessDetailViewModel> processDetailViewModelFactory
            ) : base(
            logger, schedulerProvider, eventTracker, errorTracker, navigationService, subcategory,
            linkReferenceObservableList
        )
        {
            // All four factories are invoked later without null checks, so they are asserted here
            // before being stored.
            processSummaryViewModelFactory.AssertNotNull(nameof(processSummaryViewModelFactory));
            formViewerViewModelFactory.AssertNotNull(nameof(formViewerViewModelFactory));
            formLinkReferenceOptionGroupedPickerViewModelFactory.AssertNotNull(nameof(formLinkReferenceOptionGroupedPickerViewModelFactory));
            processDetailViewModelFactory.AssertNotNull(nameof(processDetailViewModelFactory));
            
            _processSummaryViewModelFactory = processSummaryViewModelFactory;
            _formViewerViewModelFactory = formViewerViewModelFactory;
            _formLinkReferenceOptionGroupedPickerViewModelFactory = formLinkReferenceOptionGroupedPickerViewModelFactory;
            _processDetailViewModelFactory = processDetailViewModelFactory;
            
            _openProcessCommand = ReactiveCommand.CreateFromTask<ProcessSummaryViewModel>(
                vm =>
                {
                    // A null summary completes immediately and presents nothing.
                    if (vm == null)
                    {
                        return Task.CompletedTask;
                    }

                    // The detail view model is passed as a lambda, so it is built only when the
                    // navigation service presents it, using the summary's own process context.
                    return NavigationService.PresentModalAsync(() => _processDetailViewModelFactory.Invoke(vm.Context, ProcessDetailViewModel.ProcessDetailOptions.From(true, true)), true);
                }
            );
        }

        protected override IObservable<IChangeSet<ProcessSummaryViewModel>> Transform(
            IObservable<IChangeSet<IFormLinkReference>> observable)
        {
            // Grouping on process id collapses several references to the same process into one
            // summary. For example, two references to process A and one to B produce two rows, A
            // and B.
            return observable.GroupOn(lr => lr.Process.Id)
                .Transform(g =>
                {
                    // A reference with no received date is mapped to DateTimeOffset.MaxValue, so
                    // it ranks as newest. Among equal received dates, the later created date wins.
                    // The winner supplies the drawing, location and process for the summary.
                    var mostRecentlyReceivedLinkReference = g.List.Items
                        .OrderByDescending(x => x.ReferenceReceivedDate ?? DateTimeOffset.MaxValue)
                        .ThenByDescending(x => x.ReferenceCreatedDate).FirstOrDefault();

                    // The dates travel beside the summary in an anonymous object so the following
                    // Sort can use them. Because that type can't be named, the comparer is built
                    // over dynamic. Sorting repeats the MaxValue rule for null received dates,
                    // then Select drops everything but the summary. Each summary is tied to the
                    // list's Disposables.
                    return new
                    {
                        Item = _processSummaryViewModelFactory.Invoke(new ProcessContext
                        {
                            Drawing = mostRecentlyReceivedLinkReference.Drawing,
                            Location = mostRecentlyReceivedLinkReference.Location,
                            Process = mostRecentlyReceivedLinkReference.Process
                        }).DisposeWith(Disposables),
                        MostRecentReferenceReceivedDate = mostRecentlyReceivedLinkReference.ReferenceReceivedDate,
                        MostRecentReferenceCreatedDate = mostRecentlyReceivedLinkReference.ReferenceCreatedDate
                    };
                })
                .Sort(SortExpressionComparer<dynamic>
                    .Descending(x => x.MostRecentReferenceReceivedDate ?? DateTimeOffset.MaxValue)
                    .ThenByDescending(x => x.MostRecentReferenceCreatedDate))
                .Select(x => x.Item);
        }

        /// <summary>
        /// Runs when a process row is chosen and drives a two-step modal flow: pick a reference,
        /// then view its form.
        /// </summary>
        protected override async Task OnItemSelectedAsync(ProcessSummaryViewModel item)
        {
            if (item == null)
            {
                return;
            }

            var selectedProcess = item.Context.Process;

            EventTracker.UserEvent($"Process selected {selectedProcess.ToLogString()}");

            // ToList takes a snapshot at selection time, so later changes to the source list do
            // not reach this picker.
            var linkReferenceObservableList = LinkReferenceObservableList.Items
                .Where(i => i.Process.Id == selectedProcess.Id).ToList();

            EventTracker.UserEvent($"User should pick one of the {linkReferenceObservableList.Count} reference(s) from the selected process");

            // Everything registered here lives until the method returns, which is after both the
            // picker and the form viewer presentation have been awaited.
            using var disposables = new CompositeDisposable();

            // References are grouped by parent form, compared by form Id rather than by instance.
            // The group key shown to the user is the form template title, and the form's Rank is
            // kept so groups can be ordered later.
            var formLinkReferenceObservableCollection = new ObservableCollectionExtended<FormLinkReferenceOptionGroupingWrapper>(
                linkReferenceObservableList
                    .GroupBy(lr => lr.ParentItem, LambdaEqualityComparer.Create<IForm, string>(f => f.Id))
                    .Select(g => new FormLinkReferenceOptionGroupingWrapper
                    {
                        Grouping = new Grouping<string, FormLinkReferenceOption>
                        {
                            Key = g.Key.FormTemplate.Title,
                            Values = g.Select(l => new FormLinkReferenceOption(l)).ToList()
                        },
                        Rank = g.Key.Rank
                    })
            );

            // Rebuilt in full on every filter change; the picker only ever sees its bound output.
            var filteredFormLinkReferenceOptionSourceList = new SourceList<IGrouping<string, FormLinkReferenceOption>>();
            // Starts as an empty string, so the first subscription fills the list with every
            // option at once. The subject is handed to the picker options, so text pushed into it
            // re-runs the filter.
            var filterTextBehaviourSubject = new BehaviorSubject<string>(string.Empty);

            // For each filter text, options are kept when the filter is empty or their Text
            // contains it, ignoring case. Kept options are sorted by their field template's first
            // field box Sort. Groups left with no options are dropped, and the remaining groups
            // are ordered by ascending Rank. For example, the filter "pres" keeps "Pressure" but
            // not "Temp", and a form with no matching fields disappears.
            filterTextBehaviourSubject.Subscribe(filterText =>
            {
                filteredFormLinkReferenceOptionSourceList.Edit(l =>
                {
                    l.Clear();
                    l.AddRange(
                        formLinkReferenceObservableCollection.Select(g =>
                                new
                                {
                                    Key = g.Grouping.Key,
                                    g.Rank,
                                    Values = g.Grouping.Where(o =>
                                        string.IsNullOrEmpty(filterText) ||
                                        o.Text.Contains(filterText, StringComparison.OrdinalIgnoreCase))
                                        .OrderBy(o => o.Option.ParentFieldTemplate.FieldBoxes.FirstOrDefault().Sort)
                                        .ToList()
                                })
                            .Where(x => x is { Values.Count: > 0 })
                            .OrderBy(x => x.Rank)
                            .Select(x => new Grouping<string, FormLinkReferenceOption>
                            {
                                Key = x.Key,
                                Values = x.Values
                            })
                    );
                });
            }).DisposeWith(disposables);

            // Changes are marshalled to the main thread before being bound, because the bound
            // collection feeds the picker's UI.
            filteredFormLinkReferenceOptionSourceList.Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var filteredFormLinkReferenceOptionObservableCollection).Subscribe().DisposeWith(disposables);


            var linkReferencePickerViewModel = _formLinkReferenceOptionGroupedPickerViewModelFactory.Invoke(
                filteredFormLinkReferenceOptionObservableCollection,
                GroupedPickerViewModel.GroupedPickerOptions.From(Strings.LinkReferenceMultiFormFieldPickerViewTitle,
                    filterTextBehaviourSubject));

            // ToTask subscribes at once, so an action emitted during or right after presentation
            // is not missed.
            var optionObservable = linkReferencePickerViewModel.ActionObservable.FirstAsync().ToTask();
            await NavigationService.PresentModalAsync(linkReferencePickerViewModel, true);
            var result = await optionObservable;

            // Waits until the picker reports it is no longer shown, so the form viewer is not
            // presented over a modal that is still closing.
            await linkReferencePickerViewModel.WhenAnyValue(x => x.IsShown).Where(x => x == false).FirstAsync();
            
            // Any action other than Set ends the flow without navigating.
            if (result.Action != DataInputResultAction.Set)
            {
                return;
            }

            var linkReference = result.Value.Option;
            // Logs the chosen parent form and field template before opening the form.
            EventTracker.UserEvent($"Link reference selected: {linkReference.ParentItem.ToLogString()}, [{linkReference.ParentFieldTemplate.ToLogString()}]");

            // Opens the reference's parent form with the linking field template as the focus
            // target.
            await NavigationService.PresentModalAsync(
                () => _formViewerViewModelFactory.Invoke(new FormContext
                {
                    Form = linkReference.ParentItem
                }, new FormViewerOptions
                {
                    FormFieldTemplateToFocusOn = linkReference.ParentFieldTemplate
                }), true);
        }

        /// <summary>
        /// Pairs a grouping with its parent form's Rank. It is used only to order groups inside the
        /// filter.
        /// </summary>
        private struct FormLinkReferenceOptionGroupingWrapper
        {
            public decimal Rank { get; set; }
            public IGrouping<string, FormLinkReferenceOption> Grouping { get; set; }
        }

        /// <summary>
        /// Exposes the process detail command for binding from the view.
        /// </summary>
        public ReactiveCommand<ProcessSummaryViewModel, Unit> OpenProcessCommand => _openProcessCommand;
    }
}
