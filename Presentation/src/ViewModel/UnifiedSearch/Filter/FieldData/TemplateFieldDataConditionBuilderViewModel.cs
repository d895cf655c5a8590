/*
 * Holds the list of field conditions a user builds for one template, identified by TemplateCode.
 * AddConditionCommand asks the field template picker for a template and turns the pick into a
 * condition view model through the injected factory. AddConditions adds conditions in bulk.
 * RemoveConditionCommand and RemoveAllConditions take conditions out. Every add, remove or clear,
 * and every ValueChanged signal from a condition currently in the list, becomes a single Unit on
 * the ValueChanged stream. BackCommand pops the navigation stack.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData
{
    public class TemplateFieldDataConditionBuilderViewModel : BaseViewModel, IEnumItemViewModel
    {
        /// <summary>
        /// The only mutable store of conditions; every change to the list goes through this
        /// collection so the change-set pipeline below sees it.
        /// </summary>
        private readonly ObservableCollectionExtended<FieldDataConditionViewModel> _fieldDataConditions;
        /// <summary>
        /// Read-only view over _fieldDataConditions, built once so bindings keep the same instance
        /// and outside code can't add or remove items directly.
        /// </summary>
        private readonly ReadOnlyObservableCollection<FieldDataConditionViewModel> _readOnlyFieldDataConditions;
        private readonly ISubject<Unit> _valueChangedSubject;
        private readonly ReactiveCommand<Unit, Unit> _addConditionCommand;
        private readonly ReactiveCommand<FieldDataConditionViewModel, Unit> _removeConditionCommand;
        private readonly INavigationService _navigationService;
        private readonly IFieldTemplatePicker _fieldTemplatePicker;
        private readonly Func<FieldTemplate, FieldDataConditionViewModel> _fieldDataConditionViewModelFactory;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;

        public TemplateFieldDataConditionBuilderViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IFieldTemplatePicker fieldTemplatePicker,
            Func<FieldTemplate, FieldDataConditionViewModel> fieldDataConditionViewModelFactory,
            string id,
            string title,
            string templateCode,
            Func<Stream> image=null)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            fieldTemplatePicker.AssertNotNull(nameof(fieldTemplatePicker));
            fieldDataConditionViewModelFactory.AssertNotNull(nameof(fieldDataConditionViewModelFactory));
            _navigationService = navigationService;
            _fieldTemplatePicker = fieldTemplatePicker;
            _fieldDataConditionViewModelFactory = fieldDataConditionViewModelFactory;
            
            Id = id;
            Title = title;
            TemplateCode = templateCode;
            Image = image;
            _fieldDataConditions = new ObservableCollectionExtended<FieldDataConditionViewModel>();
            _readOnlyFieldDataConditions = new ReadOnlyObservableCollection<FieldDataConditionViewModel>(_fieldDataConditions);
            
            // The subject is created before the pipeline below, which pushes into it; both are
            // tied to Disposables so they end with this view model.
            _valueChangedSubject = new Subject<Unit>().DisposeWith(Disposables);
            // AutoRefreshOnObservable re-emits a change set whenever the ValueChanged of any item
            // currently in the list fires, and stops watching an item once it is removed. Editing
            // a condition's value and adding or removing a condition therefore both reach
            // subscribers as one Unit.
            FieldDataConditions.ToObservableChangeSet()
                .AutoRefreshOnObservable(vm => vm.ValueChanged)
                .Select(_ => Unit.Default)
                .Subscribe(_valueChangedSubject)
                .DisposeWith(Disposables);

            _addConditionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Add condition");
                var filterTemplate = await _fieldTemplatePicker.PickFieldTemplateAsync(TemplateCode);
                // No template picked, so the list is left unchanged.
                if (!filterTemplate.HasValue) return;
                _fieldDataConditions.Add(_fieldDataConditionViewModelFactory(
                        filterTemplate.Value));
            });
            
            _removeConditionCommand = ReactiveCommand.Create<FieldDataConditionViewModel>(conditionVm =>
            {
                // The operator is read with ?. so a condition with no selected operator still
                // logs, with an empty operator part.
                EventTracker.UserEvent($"Remove condition {{ FieldTemplate = {conditionVm.FieldTemplate}, Operator = {conditionVm.FieldDataOperator?.Operator} }}");
                _fieldDataConditions.Remove(conditionVm);
            });
            
            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");
                return _navigationService.PopNavigationStackAsync(false);
            });
        }
        
        public string Id { get; }
        public string Title { get; }
        public string TemplateCode { get; }
        public Func<Stream> Image { get; }

        public ReadOnlyObservableCollection<FieldDataConditionViewModel> FieldDataConditions => _readOnlyFieldDataConditions;
        public ReactiveCommand<Unit, Unit> AddConditionCommand => _addConditionCommand;
        public ReactiveCommand<FieldDataConditionViewModel, Unit> RemoveConditionCommand => _removeConditionCommand;
        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;
        
        internal IObservable<Unit> ValueChanged => _valueChangedSubject.AsObservable();

        internal void RemoveAllConditions()
        {
            // Clear raises a single reset change, so ValueChanged subscribers get one signal
            // rather than one per removed condition.
            _fieldDataConditions.Clear();
        }
        
        internal void AddConditions(params FieldDataConditionViewModel[] conditionViewModels)
        {
            // Conditions are appended in the order given; calling with no arguments adds nothing.
            _fieldDataConditions.AddRange(conditionViewModels);
        }
    }
}
