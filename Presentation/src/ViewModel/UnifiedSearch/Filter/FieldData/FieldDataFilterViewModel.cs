/*
 * Represents a grouped multi-select filter whose options are template field condition builders,
 * and it owns their lifetime. A builder that leaves the selection, or any builder on reset, has
 * its conditions removed. Selection changes and edits inside selected builders are forwarded as
 * value changes. A command opens a chosen builder as a modal.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.Icon;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData
{
  public class FieldDataFilterViewModel : GroupedEnumMultiValueFilterViewModel<TemplateFieldDataConditionBuilderViewModel>
  {
    private readonly INavigationService _navigationService;
    private readonly ReactiveCommand<TemplateFieldDataConditionBuilderViewModel, Unit> _openFieldDataConditionBuilderCommand;

    public FieldDataFilterViewModel(
      ILogger logger,
      ISchedulerProvider schedulerProvider,
      IEventTracker eventTracker,
      IErrorTracker errorTracker,
      string name,
      IFontBasedIcon icon,
      INavigationService navigationService)
      : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
    {
      _navigationService = navigationService;

      // Builders are owned by this filter and disposed with it, whether or not they are selected;
      // an enumeration never loaded has none (loading it here would search a project now closed).
      Disposable.Create(() =>
      {
        // Avoids reading EnumValues when it was never loaded, per the note above; loaded builders
        // are disposed whether selected or not.
        if (!IsEnumValuesLoaded) return;

        foreach (var templatedFieldDataConditionBuilderViewModel in EnumValues.SelectMany(g => g))
        {
          templatedFieldDataConditionBuilderViewModel.Dispose();
        }
      }).DisposeWith(Disposables);

      SelectedValues.ObserveCollectionChanges()
          .Subscribe(args =>
          {
            // Only change events that report old items clear conditions here; ResetFilter clears
            // every builder itself.
            var removedItems = args.EventArgs.OldItems?.Count > 0 ? args.EventArgs.OldItems : null;
            if (removedItems != null)
            {
              foreach (var item in removedItems.Cast<TemplateFieldDataConditionBuilderViewModel>())
              {
                item.RemoveAllConditions();
              }
            }
          })
          .DisposeWith(Disposables);

      // AutoRefreshOnObservable re-emits whenever a selected builder's ValueChanged fires. Adds,
      // removes and edits inside selected builders all reach ValueChangedObserver, while edits in
      // unselected builders do not.
      SelectedValues.ToObservableChangeSet()
          .AutoRefreshOnObservable(vm => vm.ValueChanged)
          .Select(_ => Unit.Default)
          .Subscribe(ValueChangedObserver)
          .DisposeWith(Disposables);

      _openFieldDataConditionBuilderCommand = ReactiveCommand.CreateFromTask<TemplateFieldDataConditionBuilderViewModel>(builderVm =>
      {
        EventTracker.UserEvent("Build field data condition");
        // A null argument completes at once without navigating, though the user event is still
        // tracked.
        return builderVm is not null
            ? _navigationService.PresentModalAsync(builderVm, false)
            : Task.CompletedTask;
      });
    }

    public ReactiveCommand<TemplateFieldDataConditionBuilderViewModel, Unit> OpenFieldDataConditionBuilderCommand =>
        _openFieldDataConditionBuilderCommand;

    public override void ResetFilter()
    {
      // The base reset runs first, then every builder's conditions are cleared, including those of
      // builders that are not selected.
      base.ResetFilter();

      foreach (var templatedFieldDataConditionBuilderViewModel in EnumValues.SelectMany(x => x))
      {
        templatedFieldDataConditionBuilderViewModel.RemoveAllConditions();
      }
    }
  }
}
