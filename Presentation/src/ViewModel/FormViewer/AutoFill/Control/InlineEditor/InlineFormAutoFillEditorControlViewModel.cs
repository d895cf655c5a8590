/*
 * Builds the inline editor's pages. Fields are grouped by page number, and each group is wrapped
 * in a FormPageViewModel made by the injected factory. A filter hides non-editable fields unless
 * AllFieldsShown is true. The pages collection is created lazily, and IsLoading starts true, then
 * follows the loading observer that InitPages receives. SetIsAllFieldsShownCommand logs a user
 * event and sets AllFieldsShown, which swaps the filter predicate. A second pipeline also writes
 * AllFieldsShown, setting it to whether no field is editable. That pipeline overwrites the
 * command's value whenever the field list or any IsEditable value changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor
{
    public class InlineFormAutoFillEditorControlViewModel : BaseFormAutoFillEditorControlViewModel
    {
        /// <summary>
        /// Takes a page number and that page's filtered field list and returns the page view model.
        /// </summary>
        private readonly Func<int, IObservableList<BaseFormAutoFillFieldViewModel>, FormPageViewModel>
            _formPageViewModelFactory;

        private readonly Lazy<ReadOnlyObservableCollection<FormPageViewModel>> _lazyFormPages;
        /// <summary>
        /// Read by the filter in InitPages. Written by the command and by the IsEditable pipeline.
        /// </summary>
        [Reactive] public bool AllFieldsShown { get; private set; }
        [Reactive] public bool IsLoading { get; private set; }

        private readonly ReactiveCommand<bool, Unit> _setIsAllFieldsShownCommand;


        public InlineFormAutoFillEditorControlViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker,
            Func<int, IObservableList<BaseFormAutoFillFieldViewModel>, FormPageViewModel>
                formPageViewModelFactory, IObservableList<BaseFormAutoFillFieldViewModel> formFields,
            EditorOptions options)
            : base(logger, schedulerProvider, eventTracker, errorTracker, formFields, options)
        {
            formPageViewModelFactory.AssertNotNull(nameof(formPageViewModelFactory));
            _formPageViewModelFactory = formPageViewModelFactory;

            // The extension returns the lazy pages collection together with a loading stream.
            // InitPages writes to that stream through its loadingObserver argument.
            var (lazyFormPages, isLoadingObservable) = this.CreateLazyReadOnlyObservableCollection(InitPages);
            _lazyFormPages = lazyFormPages;
            // StartWith(true) makes IsLoading true even before FormPages has ever been read.
            isLoadingObservable
                .StartWith(true)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.IsLoading)
                .DisposeWith(Disposables);

            _setIsAllFieldsShownCommand = ReactiveCommand.Create<bool>(showAll =>
                {
                    if (showAll)
                    {
                        EventTracker.UserEvent("Show all fields");
                    }
                    else
                    {
                        EventTracker.UserEvent("Show editable fields only");
                    }

                    AllFieldsShown = showAll;
                })
                .HandleException(this);
        }

        public ReadOnlyObservableCollection<FormPageViewModel> FormPages => _lazyFormPages.Value;

        public ReactiveCommand<bool, Unit> SetIsAllFieldsShownCommand => _setIsAllFieldsShownCommand;


        private ReadOnlyObservableCollection<FormPageViewModel> InitPages(IObserver<bool> loadingObserver)
        {
            loadingObserver.OnNext(true);
            // Each change of AllFieldsShown emits a new predicate, and Filter then re-evaluates
            // every field. For example, with AllFieldsShown false, a field whose IsEditable is
            // false is excluded.
            var filter = this.WhenAnyValue(x => x.AllFieldsShown)
                .Select(allFieldsShown => new Func<BaseFormAutoFillFieldViewModel, bool>(vm =>
                {
                    if (allFieldsShown)
                    {
                        return true;
                    }

                    if (vm.IsEditable)
                    {
                        return true;
                    }

                    return false;
                }));
            // AutoRefresh re-runs the pipeline for a field when its IsEditable changes, buffering
            // and throttling those refreshes by 50 ms on the task pool scheduler.
            Fields
                .Connect()
                .AutoRefresh(vm => vm.IsEditable, TimeSpan.FromMilliseconds(50), TimeSpan.FromMilliseconds(50),
                    SchedulerProvider.TaskPoolScheduler)
                .Do(_ =>
                {
                    // After each change set, false is sent to the loading observer once 50 ms have
                    // passed.
                    Observable
                        .Return(false)
                        .Throttle(TimeSpan.FromMilliseconds(50))
                        .Subscribe(loadingObserver);
                })
                .Filter(filter)
                .GroupOn(f => f.FormFieldTemplate.Page)
                .Sort(SortExpressionComparer<IGroup<BaseFormAutoFillFieldViewModel, int>>
                    .Ascending(x => x.GroupKey))
                .Transform(group => _formPageViewModelFactory(group.GroupKey, group.List))
                .DisposeMany()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var pages)
                .Subscribe()
                .DisposeWith(Disposables);
            // Sets AllFieldsShown true only when no field is editable, so a form with nothing
            // editable still shows every field. IsEditable refreshes here are buffered by 250 ms.
            Fields.Connect()
                .AutoRefresh(vm => vm.IsEditable, TimeSpan.FromMilliseconds(250))
                .ToCollection()
                .Select(c => !c.Any(x => x.IsEditable))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.AllFieldsShown)
                .DisposeWith(Disposables);
            return pages;
        }
    }
}
