/*
 * Shows a form's inline-editable fields grouped into pages. The delegate publishes field view
 * models into a source list. A throttled pipeline filters and sorts them by editability, the
 * show-all flag and the latest form status, and writes the result into a second list. That second
 * list is grouped by page into page view models bound on the main thread. IsLoading is driven by
 * the loading observer that InitPages reports to, and a separate pipeline forces AllFieldsShown on
 * when no field is editable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Extensions;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor
{
    public class InlineEditorFormViewerControlViewModel : BaseFormViewerControlViewModel
    {
        /// <summary>
        /// Returns its argument unchanged, so subscribers to the command see which mode was chosen.
        /// </summary>
        private readonly ReactiveCommand<bool, bool> _setIsAllFieldsShownCommand;

        private readonly IObserver<IComputationTrigger> _computationTriggerObserver;
        private readonly IInlineEditorFormViewerDelegate _inlineEditorFormViewerDelegate;
        private readonly Func<int, IObservableList<BaseFormViewerInlineFieldViewModel>, FormPageViewModel> _formPageViewModelFactory;

        /// <summary>
        /// Holds every field view model from the delegate, unfiltered; FormFieldWrappers and the
        /// auto show-all check read this list, while pages are built from a filtered copy.
        /// </summary>
        private readonly SourceList<BaseFormViewerInlineFieldViewModel> _inlineFieldSourceList;
        
        /// <summary>
        /// Built from InitPages, so its pipelines are only set up when FormPages first reads the
        /// lazy value.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<FormPageViewModel>> _lazyFormPages;
        
        /// <summary>
        /// Written both by the command and by the InitPages pipeline that turns it on when no field
        /// is editable, so a user choice of false can be overridden.
        /// </summary>
        [ReactiveAttribute]
        public bool AllFieldsShown { get; private set; } = false;

        [ReactiveAttribute]
        public bool IsLoading { get; private set; } = false;

        public ReadOnlyObservableCollection<FormPageViewModel> FormPages => _lazyFormPages.Value;

        public ReactiveCommand<bool, bool> SetIsAllFieldsShownCommand => _setIsAllFieldsShownCommand;
        
        public InlineEditorFormViewerControlViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormContext formContext,
            IObservable<bool> isEditable,
            IObservable<Unit> reloadControlObservable,
            IFormService formService,
            IFormFieldService formFieldService,
            IObservable<IFormStatusHistory> formStatusHistoryObservable, 
            IObserver<IComputationTrigger> computationTriggerObserver,
            IInlineEditorFormViewerDelegate inlineEditorFormViewerDelegate,
            Func<int, IObservableList<BaseFormViewerInlineFieldViewModel>, FormPageViewModel> formPageViewModelFactory)
            : base(
                logger,
                schedulerProvider,
                eventTracker,
                errorTracker,
                formContext,
                isEditable,
                reloadControlObservable,
                formService,
                formFieldService,
                formStatusHistoryObservable,
                computationTriggerObserver
            )
        {
            computationTriggerObserver
                .AssertNotNull(nameof(computationTriggerObserver));

            inlineEditorFormViewerDelegate
                .AssertNotNull(nameof(inlineEditorFormViewerDelegate));
            
            formPageViewModelFactory
                .AssertNotNull(nameof(formPageViewModelFactory));

            _computationTriggerObserver = computationTriggerObserver;
            _inlineEditorFormViewerDelegate = inlineEditorFormViewerDelegate;
            _formPageViewModelFactory = formPageViewModelFactory;
            _inlineFieldSourceList = new SourceList<BaseFormViewerInlineFieldViewModel>();

            // Yields the lazy page collection together with an observable of the loading flags
            // that InitPages pushes.
            var (lazyFormPages, formPagesLoadingObservable) = this.CreateLazyReadOnlyObservableCollection(InitPages);

            _lazyFormPages = lazyFormPages;

            // StartWith(true) makes the view show loading before FormPages has been read and
            // before InitPages reports anything.
            formPagesLoadingObservable
                .StartWith(true)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.IsLoading)
                .DisposeWith(Disposables);

            _setIsAllFieldsShownCommand = ReactiveCommand.Create<bool, bool>(showAll =>
            {
                if (showAll)
                {
                    EventTracker.UserEvent("Show all fields");
                }
                else
                {
                    EventTracker.UserEvent("Show editable fields only");
                }
                // Changing this flag re-runs the filter pipeline in InitPages, which watches it
                // through WhenAnyValue.
                AllFieldsShown = showAll;
                return showAll;
            });
        }

        private ReadOnlyObservableCollection<FormPageViewModel> InitPages(IObserver<bool> loadingObserver)
        {
            // Loading stays true until the first filtered pass completes below.
            loadingObserver.OnNext(true);
            
            // BindToSourceList mirrors the delegate's changes into _inlineFieldSourceList, and
            // DisposeMany disposes field view models when they leave that list.
            _inlineEditorFormViewerDelegate
                .ObserveFormViewerInlineFieldViewModels(Context, this.WhenAnyValue(x => x.IsEditable), _computationTriggerObserver)
                .DisposeMany()
                .BindToSourceList(_inlineFieldSourceList)
                .Subscribe()
                .DisposeWith(Disposables);

            // Rebuilt completely on every filter pass; only the grouping pipeline below reads it.
            var filteredFieldSourceList = new SourceList<BaseFormViewerInlineFieldViewModel>();

            // StartWithEmpty lets CombineLatest fire before the delegate publishes any fields, and
            // AutoRefresh re-emits when a field's IsEditable changes. Nothing is filtered until
            // FormStatusHistoryObservable has emitted once. The 250 ms throttle collapses bursts
            // into one rebuild.
            _inlineFieldSourceList
                .Connect()
                .StartWithEmpty()
                .AutoRefresh(x => x.IsEditable)
                .ToCollection()
                .CombineLatest(this.WhenAnyValue(x => x.AllFieldsShown), FormStatusHistoryObservable)
                .Throttle(TimeSpan.FromMilliseconds(250))
                .Subscribe(x =>
                {
                    var (fields, allFieldsShown, latestFormStatusHistory) = x;
                    filteredFieldSourceList
                        .Edit(l =>
                        {
                            // Clearing and re-adding inside a single Edit hands downstream
                            // subscribers one changeset per pass.
                            l.Clear();
                            var filteredFields = fields
                                .Where(f =>
                                {
                                    // With show-all on every field passes, and an editable field
                                    // always passes. For example, with show-all off, a read-only
                                    // Photo field tagged X passes only if the latest status has
                                    // ConditionalEditing and lists X among its
                                    // EditableFormFieldTags. A read-only field of a type not
                                    // listed here is always dropped.
                                    if (allFieldsShown)
                                    {
                                        return true;
                                    }

                                    if (f.IsEditable)
                                    {
                                        return true;
                                    }

                                    switch (f.FormFieldTemplate.ContentType)
                                    {
                                        case FormFieldTemplateContentType.Photo:
                                        case FormFieldTemplateContentType.Signature:
                                        case FormFieldTemplateContentType.FormStatus:
                                        case FormFieldTemplateContentType.AutoCalculations:
                                        case FormFieldTemplateContentType.Barcode:
                                        case FormFieldTemplateContentType.TimeEntry:
                                        case FormFieldTemplateContentType.Segment:
                                        case FormFieldTemplateContentType.Location:
                                        case FormFieldTemplateContentType.InvoiceAutoCalculations:
                                            // The form status is only consulted for the content
                                            // types listed above.
                                            var latestFormStatus = latestFormStatusHistory.FormStatus;
                                            return latestFormStatus.ConditionalEditing && f.FormFieldTemplate
                                                .Tags
                                                .Intersect(latestFormStatus.EditableFormFieldTags).Any();
                                        default:
                                            return false;
                                    }
                                })
                                .OrderBy(f => f.FormFieldTemplate.FieldBoxes.FirstOrDefault().Sort)
                                .ToList();

                            l.AddRange(filteredFields);
                        });
                    
                    // After each rebuild, false is sent to the loading observer through a 10 ms
                    // throttle, which clears IsLoading.
                    Observable
                        .Return(false)
                        .Throttle(TimeSpan.FromMilliseconds(10))
                        .Subscribe(loadingObserver);
                })
                .DisposeWith(Disposables);
            
            // Fields are grouped by page number, and the groups are sorted ascending by page. The
            // factory turns each group into a FormPageViewModel with its page number and live
            // field list, and DisposeMany disposes a page when its group disappears. The 1 is
            // DynamicData's reset threshold, so larger changesets are applied to the bound
            // collection as a reset.
            _ = filteredFieldSourceList
                    .Connect()
                    .GroupOn(f => f.FormFieldTemplate.Page)
                    .Sort(SortExpressionComparer<IGroup<BaseFormViewerInlineFieldViewModel, int>>
                        .Ascending(x => x.GroupKey))
                    .Transform(group => _formPageViewModelFactory(group.GroupKey, group.List))
                    .DisposeMany()
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .Bind(out var formPages, 1)
                    .Subscribe()
                    .DisposeWith(Disposables);

            // Re-evaluated 250 ms after IsEditable changes on any field. The result feeds back
            // into AllFieldsShown, so once true it stays true until the command sets false. If no
            // field is editable, that false is immediately turned back to true. Example: three
            // fields, all read-only, gives true; an empty list gives false unless show-all is
            // already on.
            _ = _inlineFieldSourceList
                .Connect()
                .AutoRefresh(vm => vm.IsEditable, TimeSpan.FromMilliseconds(250))
                .ToCollection()
                .CombineLatest(this.WhenAnyValue(x => x.AllFieldsShown))
                .Select(x =>
                {
                    var (inlineFieldViewModels, allFieldsShown) = x;
                    return allFieldsShown ||
                           inlineFieldViewModels.Any() &&
                           !inlineFieldViewModels.Any(c => c.IsEditable);
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.AllFieldsShown)
                .DisposeWith(Disposables);

            // Bind assigned this collection above; it fills in as the grouping pipeline emits.
            return formPages;
        }

        /// <summary>
        /// Built from the unfiltered list, so hidden fields are included. Each enumeration creates
        /// new wrappers whose IsEditable and history observables track the live view models.
        /// </summary>
        internal override IEnumerable<FormFieldWrapper> FormFieldWrappers =>
            _inlineFieldSourceList.Items.Select(f => new FormFieldWrapper
            {
                FormFieldTemplate = f.FormFieldTemplate,
                Form = f.Context.Form,
                IsEditable = f.WhenAnyValue(x => x.IsEditable),
                LatestFormFieldHistory = f.IsolationContainer.LatestFieldHistory,
                LatestFormFieldHistoryObservable = f.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
            });
    }
}
