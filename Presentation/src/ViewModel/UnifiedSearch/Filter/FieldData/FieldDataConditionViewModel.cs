/*
 * Models one editable filter condition on a single field: an operator chosen for the field's type,
 * plus a value editor that fits that operator. The constructor seeds the default operator and the
 * first editor, and it starts the change stream, so ValueChanged works even while the view is
 * inactive. Activation binds the field icon, title, operator icon and a rebuilt value editor on
 * the main thread. SelectDataOperatorCommand shows a grouped picker as a modal and writes the
 * chosen operator into the isolation container. That triggers both the editor rebuild and a
 * ValueChanged notification.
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
using ApplicationService.Contract;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Picker;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData
{
  /// <summary>
  /// Owns the operator state through _propertyIsolationContainer and exposes the current editor, so
  /// a parent can read the template, operator and value and listen for changes.
  /// </summary>
  public class FieldDataConditionViewModel : ActivableBaseViewModel
  {
    private readonly INavigationService _navigationService;
    private readonly FieldTemplate _fieldTemplate;
    private readonly IConverter<FieldType, IFontBasedIcon> _fieldTypeFontBasedIconResolver;
    private readonly Func<FieldType, IEnumerable<IGrouping<string, FieldDataOperatorViewModel>>> _fieldDataOperatorsResolver;
    private readonly Func<FieldType, FieldDataOperatorViewModel> _defaultFieldDataOperatorResolver;
    private readonly Func<FieldTemplate, FieldDataOperator, object, ValueEditorViewModel> _initialValueEditorResolver;
    /// <summary>
    /// Receives the previous editor along with the new operator, so the resolver can decide from
    /// the old editor what the replacement should be.
    /// </summary>
    private readonly Func<FieldTemplate, FieldDataOperator, ValueEditorViewModel, ValueEditorViewModel> _valueEditorResolver;
    private readonly Func<ReadOnlyObservableCollection<IGrouping<string, FieldDataOperatorViewModel>>, GroupedPickerViewModel.GroupedPickerOptions?, GroupedPickerViewModel<FieldDataOperatorViewModel>> _fieldDataOperatorGroupedPickerViewModelFactory;
    private readonly ReactiveCommand<Unit, Unit> _selectDataOperatorCommand;
    
    // This container is used to isolate the updating of the value editor from the observed Value property.
    internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
    {
      /// <summary>
      /// Raises property-change notifications, so the WhenAnyValue chains through the container
      /// fire each time a new operator instance is assigned.
      /// </summary>
      [Reactive] public FieldDataOperatorViewModel FieldDataOperatorViewModel { get; set; }
    }
    /// <summary>
    /// Holds the single current operator, and every operator read and write goes through it:
    /// assigning a new instance both rebuilds the editor on activation and emits ValueChanged.
    /// </summary>
    private readonly PropertyIsolationContainer _propertyIsolationContainer;
    /// <summary>
    /// Backs the public ValueChanged stream so consumers subscribe to one stable observable, even
    /// though the editor behind it can be replaced.
    /// </summary>
    private readonly ISubject<Unit> _valueChangedSubject;

    public FieldDataConditionViewModel(
      ILogger logger,
      ISchedulerProvider schedulerProvider,
      IEventTracker eventTracker,
      IErrorTracker errorTracker,
      INavigationService navigationService,
      IConverter<FieldType, IFontBasedIcon> fieldTypeFontBasedIconResolver,
      Func<FieldType, IEnumerable<IGrouping<string, FieldDataOperatorViewModel>>> fieldDataOperatorsResolver,
      Func<FieldType, FieldDataOperatorViewModel> defaultFieldDataOperatorResolver,
      Func<FieldTemplate, FieldDataOperator, object, ValueEditorViewModel> initialValueEditorResolver,
      Func<FieldTemplate, FieldDataOperator, ValueEditorViewModel, ValueEditorViewModel> valueEditorResolver,
      Func<ReadOnlyObservableCollection<IGrouping<string, FieldDataOperatorViewModel>>, GroupedPickerViewModel.GroupedPickerOptions?, GroupedPickerViewModel<FieldDataOperatorViewModel>> fieldDataOperatorGroupedPickerViewModelFactory,
      FieldTemplate fieldTemplate,
      object initialValue = null)
      : base(logger, schedulerProvider, eventTracker, errorTracker)
    {
      // fieldTemplate is not checked because it is a struct and cannot be null.
      navigationService.AssertNotNull(nameof(navigationService));
      fieldTypeFontBasedIconResolver.AssertNotNull(nameof(fieldTypeFontBasedIconResolver));
      fieldDataOperatorsResolver.AssertNotNull(nameof(fieldDataOperatorsResolver));
      defaultFieldDataOperatorResolver.AssertNotNull(nameof(defaultFieldDataOperatorResolver));
      initialValueEditorResolver.AssertNotNull(nameof(initialValueEditorResolver));
      valueEditorResolver.AssertNotNull(nameof(valueEditorResolver));
      fieldDataOperatorGroupedPickerViewModelFactory.AssertNotNull(nameof(fieldDataOperatorGroupedPickerViewModelFactory));

      _navigationService = navigationService;
      _fieldTypeFontBasedIconResolver = fieldTypeFontBasedIconResolver;
      _fieldDataOperatorsResolver = fieldDataOperatorsResolver;
      _defaultFieldDataOperatorResolver = defaultFieldDataOperatorResolver;
      _initialValueEditorResolver = initialValueEditorResolver;
      _valueEditorResolver = valueEditorResolver;
      _fieldDataOperatorGroupedPickerViewModelFactory = fieldDataOperatorGroupedPickerViewModelFactory;
      _fieldTemplate = fieldTemplate;
      // The operator must exist before the next step, because the first editor is built from its
      // Operator.
      _propertyIsolationContainer = new PropertyIsolationContainer { FieldDataOperatorViewModel = _defaultFieldDataOperatorResolver(_fieldTemplate.FieldType) };

      // initialValue is only used here; later editors come from _valueEditorResolver, which gets
      // the previous editor instead.
      ValueEditorViewModel = _initialValueEditorResolver(_fieldTemplate, _propertyIsolationContainer.FieldDataOperatorViewModel.Operator, initialValue);

      // The subject is created before the pipeline below subscribes it as an observer, and it is
      // disposed together with the view model.
      _valueChangedSubject = new Subject<Unit>().DisposeWith(Disposables);
      // WhenAnyObservable switches to the new editor's ValueChanged whenever ValueEditorViewModel
      // is replaced, and operator swaps are merged in. A condition therefore reports both a value
      // edit and an operator change.
      this.WhenAnyObservable(vm => vm.ValueEditorViewModel.ValueChanged)
          .Merge(this.WhenAnyValue(x => x._propertyIsolationContainer.FieldDataOperatorViewModel.Operator).Select(_ => Unit.Default))
          .Select(_ => Unit.Default)
          .Subscribe(_valueChangedSubject).DisposeWith(Disposables);

      _selectDataOperatorCommand = ReactiveCommand.CreateFromTask(async () =>
      {
        EventTracker.UserEvent("Change data operator");
        // The operator list is resolved again each time the picker opens, grouped by string key
        // for the grouped picker.
        var fieldDataOperatorViewModels =
            _fieldDataOperatorsResolver(_fieldTemplate.FieldType)
                .ToList();
        var pickerVm = _fieldDataOperatorGroupedPickerViewModelFactory(
            new ReadOnlyObservableCollection<IGrouping<string, FieldDataOperatorViewModel>>(
                new ObservableCollection<IGrouping<string, FieldDataOperatorViewModel>>(fieldDataOperatorViewModels)),
                GroupedPickerViewModel.GroupedPickerOptions.From(
                    Strings.UnifiedSearchFieldDataConditionOperatorPickerTitle,
                    null,
                    null,
                    false,
                    true,
                    true));

        // ToTask subscribes at once, so taking the task before the modal is presented keeps an
        // action raised during presentation from being missed.
        var fieldDataOperationTask = pickerVm.ActionObservable.FirstAsync().ToTask();
        await _navigationService.PresentModalAsync(pickerVm, true);
        var fieldDataOperationResult = await fieldDataOperationTask;

        // On cancel the current operator stays as it is; any action other than Cancel or Set also
        // leaves it unchanged.
        if (fieldDataOperationResult.Action == DataInputResultAction.Cancel)
        {
          return;
        }

        if (fieldDataOperationResult.Action == DataInputResultAction.Set)
        {
          // This single assignment drives both the ValueChanged emission and, while active, the
          // editor rebuild.
          _propertyIsolationContainer.FieldDataOperatorViewModel = fieldDataOperationResult.Value;
        }
      });
    }

    protected override void WhenActivated(CompositeDisposable disposables)
    {
      base.WhenActivated(disposables);

      // _fieldTemplate is a readonly field set at construction, so this yields one icon per
      // activation.
      this.WhenAnyValue(x => x._fieldTemplate.FieldType)
          .Select(_fieldTypeFontBasedIconResolver.Convert)
          .BindTo(this, t => t.FieldIcon, SchedulerProvider.MainThreadScheduler)
          .DisposeWith(disposables);

      this.WhenAnyValue(x => x._fieldTemplate.Property)
          .BindTo(this, t => t.Title, SchedulerProvider.MainThreadScheduler)
          .DisposeWith(disposables);

      this.WhenAnyValue(x => x._propertyIsolationContainer.FieldDataOperatorViewModel.Icon)
          .BindTo(this, t => t.OperatorIcon, SchedulerProvider.MainThreadScheduler)
          .DisposeWith(disposables);

      // WhenAnyValue emits the current operator on every activation, so the editor is re-resolved
      // then as well, not only when the operator changes. Operator choices made while inactive are
      // therefore picked up on the next activation.
      this.WhenAnyValue(x => x._propertyIsolationContainer.FieldDataOperatorViewModel.Operator)
          .Select(fieldDataOperator => _valueEditorResolver.Invoke(_fieldTemplate, fieldDataOperator, ValueEditorViewModel))
          .BindTo(this, t => t.ValueEditorViewModel, SchedulerProvider.MainThreadScheduler)
          .DisposeWith(disposables);
    }
    
    [Reactive] public IFontBasedIcon FieldIcon { get; private set; }
    [Reactive] public string Title { get; private set; }
    [Reactive] public IFontBasedIcon OperatorIcon { get; private set; }
    /// <summary>
    /// Starts as the constructor's initial editor and is afterwards replaced only by the activation
    /// binding.
    /// </summary>
    [Reactive] public ValueEditorViewModel ValueEditorViewModel { get; private set; }

    internal FieldTemplate FieldTemplate => _fieldTemplate;
    /// <summary>
    /// The current operator option; it always reflects the latest picker choice or the type's
    /// default.
    /// </summary>
    internal FieldDataOperatorViewModel FieldDataOperator => _propertyIsolationContainer.FieldDataOperatorViewModel;
    internal IObservable<Unit> ValueChanged => _valueChangedSubject.AsObservable();
    public ReactiveCommand<Unit, Unit> SelectDataOperatorCommand => _selectDataOperatorCommand;
  }
}
