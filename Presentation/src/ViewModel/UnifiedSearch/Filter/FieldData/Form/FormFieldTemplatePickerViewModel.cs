/*
 * Drives the picker modal. It loads all form template infos, keeps those whose code matches the
 * requested one, and lists them newest first. One item is selected by default and the select
 * command moves the selection. Each settled selection pushes its form template into the embedded
 * FormTemplateViewerViewModel, whose field interactions go to the observer the caller supplied.
 * That observer either receives one field and completes, or completes empty on cancel, and either
 * way ends the caller's wait.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.FormTemplateViewer;
using Presentation.ViewModel.FormTemplateViewer.ItemViewModel;
using ReactiveUI;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form
{
    public class FormFieldTemplatePickerViewModel : BaseViewModel
    {
        private readonly ReadOnlyObservableCollection<FormTemplateViewModel> _readOnlyFormTemplates;
        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveCommand<FormTemplateViewModel, Unit> _selectFormTemplateCommand;

        private readonly IFormService _formService;
        private readonly Func<IFormTemplate, FormTemplateViewModel> _formTemplateViewModelFactory;
        private readonly Func<IObservable<IFormTemplate>, IFormFieldTemplateInteractionHandlerDelegate, FormTemplateViewerViewModel> _formTemplateViewerViewModelFactory;
        private readonly IObserver<IFormFieldTemplate> _selectedFieldTemplateObserver;
        private readonly string _formTemplateCode;
        /// <summary>
        /// Id of the form template to preselect; when it is null or empty, the first item in sorted
        /// order is chosen.
        /// </summary>
        private readonly string? _selectedFormTemplateId;
        private readonly FormTemplateViewerViewModel _formTemplateViewerViewModel;

        public FormFieldTemplatePickerViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormService formService,
            Func<IFormTemplate, FormTemplateViewModel> formTemplateViewModelFactory,
            Func<IObservable<IFormTemplate>, IFormFieldTemplateInteractionHandlerDelegate, FormTemplateViewerViewModel> formTemplateViewerViewModelFactory,
            IObserver<IFormFieldTemplate> selectedFieldTemplateObserver,
            string formTemplateCode,
            string? selectedFormTemplateId)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            formService.AssertNotNull(nameof(formService));
            formTemplateViewModelFactory.AssertNotNull(nameof(formTemplateViewModelFactory));
            formTemplateViewerViewModelFactory.AssertNotNull(nameof(formTemplateViewerViewModelFactory));
            selectedFieldTemplateObserver.AssertNotNull(nameof(selectedFieldTemplateObserver));

            _formService = formService;
            _formTemplateViewModelFactory = formTemplateViewModelFactory;
            _formTemplateViewerViewModelFactory = formTemplateViewerViewModelFactory;
            _selectedFieldTemplateObserver = selectedFieldTemplateObserver;
            _formTemplateCode = formTemplateCode;
            _selectedFormTemplateId = selectedFormTemplateId;

            // Holds the item view models. Two Connect pipelines below read it: one sorts and binds
            // the list, the other watches selection.
            var formTemplateSourceList = new SourceList<FormTemplateViewModel>();

            // Feeds the viewer whichever form template is currently selected.
            var formTemplateSubject = new System.Reactive.Subjects.Subject<IFormTemplate>();
            _formTemplateViewerViewModel = _formTemplateViewerViewModelFactory(
                formTemplateSubject,
                new FormFieldTemplateInteractionHandlerDelegate(_selectedFieldTemplateObserver));

            // Loads asynchronously, so FormTemplates starts empty and the items arrive later in
            // one Edit batch.
            _formService.GetAllFormTemplateInfoAsync()
                .ToObservable()
                .Subscribe(agg => formTemplateSourceList.Edit(l =>
                {
                    // Only templates whose Code equals the requested code exactly are kept, and
                    // each gets a new item view model.
                    l.AddRange(agg
                        .Where(t => t.FormTemplate.Code == _formTemplateCode)
                        .Select(t => _formTemplateViewModelFactory(t.FormTemplate)));
                }), _ =>
                {
                    // If loading fails, the version list stays as it is.
                })
                .DisposeWith(Disposables);

            // Sorts by newest ReceivedDate first and breaks ties by newer CreatedDate. Results are
            // bound on the main thread, and a change set larger than 25 items resets the bound
            // collection instead of applying single changes.
            formTemplateSourceList.Connect()
                .Sort(
                    SortExpressionComparer<FormTemplateViewModel>
                    .Descending(vm => vm.FormTemplate.ReceivedDate)
                    .ThenByDescending(vm => vm.FormTemplate.CreatedDate))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _readOnlyFormTemplates,
                      resetThreshold: 25)
                .Subscribe(_ =>
                {
                    // Runs after each bound change, but picks a default only while nothing is
                    // selected, so a later list change never overrides an existing selection.
                    if (_readOnlyFormTemplates.All(t => !t.IsSelected))
                    {
                        FormTemplateViewModel? defaultSelectedFormTemplateVM = null;

                        // Ưu tiên chọn biểu mẫu được cache lại
                        if (!string.IsNullOrEmpty(_selectedFormTemplateId))
                        {
                            // A cached Id that matches none of the loaded templates is ignored.
                            var formTemplateVM = _readOnlyFormTemplates.FirstOrDefault(t => t.FormTemplate.Id == _selectedFormTemplateId);
                            if (formTemplateVM != null)
                            {
                                defaultSelectedFormTemplateVM = formTemplateVM;
                            }
                        }

                        // Không có biểu mẫu được cache lại thì chọn ngẫu nhiên một biểu mẫu mặc định
                        defaultSelectedFormTemplateVM ??= _readOnlyFormTemplates.FirstOrDefault();
                        // For example, with a cached Id matching the third sorted item, that item
                        // is selected; with no cached Id, the first item after sorting, the most
                        // recently received one, is selected.
                        defaultSelectedFormTemplateVM.IsSelected = true;
                    }
                })
                .DisposeWith(Disposables);

            // StartWithEmpty gives this pipeline an initial emission. AutoRefresh re-emits
            // whenever any item's IsSelected changes, with a 200 ms throttle on those property
            // changes.
            formTemplateSourceList.Connect()
                .StartWithEmpty()
                .AutoRefresh(vm => vm.IsSelected, propertyChangeThrottle: TimeSpan.FromMilliseconds(200))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(_ =>
                {
                    var selectedFormTemplateVM = _readOnlyFormTemplates.FirstOrDefault(vm => vm.IsSelected);
                    // With no selection yet, for example before the list has loaded, nothing is
                    // sent to the viewer.
                    if (selectedFormTemplateVM == null) return;

                    formTemplateSubject.OnNext(selectedFormTemplateVM.FormTemplate);
                })
                .DisposeWith(Disposables);

            // Completes the caller's observer without a value, which the picker reads as a cancel
            // and answers with null.
            _cancelCommand = ReactiveCommand.Create(() =>
            {
                EventTracker.UserEvent($"Back");
                _selectedFieldTemplateObserver.OnCompleted();
            });

            _selectFormTemplateCommand = ReactiveCommand.Create<FormTemplateViewModel>(
                formTemplateVM =>
                {
                    EventTracker.UserEvent($"Show {formTemplateVM?.FormTemplate}");

                    // Reselecting the current item does nothing. Otherwise every item is cleared
                    // first, so only the chosen one ends up selected.
                    if (formTemplateVM == null || formTemplateVM.IsSelected) return;

                    foreach (var t in _readOnlyFormTemplates)
                    {
                        t.IsSelected = false;
                    }

                    formTemplateVM.IsSelected = true;
                });
        }

        public ReadOnlyObservableCollection<FormTemplateViewModel> FormTemplates => _readOnlyFormTemplates;

        public FormTemplateViewerViewModel FormTemplateViewerViewModel => _formTemplateViewerViewModel;

        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        public ReactiveCommand<FormTemplateViewModel, Unit> SelectFormTemplateCommand => _selectFormTemplateCommand;

        /// <summary>
        /// Bridges the viewer's field interactions to the caller's observer.
        /// </summary>
        private class FormFieldTemplateInteractionHandlerDelegate : IFormFieldTemplateInteractionHandlerDelegate
        {
            private readonly IObserver<IFormFieldTemplate> _formFieldTemplateObserver;

            public FormFieldTemplateInteractionHandlerDelegate(IObserver<IFormFieldTemplate> formFieldTemplateObserver)
            {
                formFieldTemplateObserver.AssertNotNull(nameof(formFieldTemplateObserver));
                _formFieldTemplateObserver = formFieldTemplateObserver;
            }

            public System.Threading.Tasks.Task HandleAsync(FormTemplateViewerFormFieldTemplateViewModel? formField, FormTemplateViewerFieldBoxViewModel? fieldBox, FormFieldInteractionType interactionType)
            {
                // Any interaction type counts as a pick, and fieldBox and interactionType are not
                // read. The observer completes right after the value, so only the first pick
                // reaches the caller.
                if (formField?.FormFieldTemplate != null)
                {
                    _formFieldTemplateObserver.OnNext(formField.FormFieldTemplate);
                    _formFieldTemplateObserver.OnCompleted();
                }

                return System.Threading.Tasks.Task.CompletedTask;
            }
        }
    }
}
