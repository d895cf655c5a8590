/*
 * Specializes the selected-item list for process summary view models, passing every argument
 * unchanged to the base. Items, deselection and back navigation therefore behave exactly as in the
 * generic base.
 */
namespace Presentation.ViewModel.LinkField.Add.Item
{
using System;

using global::Common.Contract.Logger;
using global::Common.Reactive.Contract.Provider;

using Contract.ErrorTracking;
using Contract.EventTracking;

using DynamicData;

using Presentation.ViewModel.Common.LocalNavigation;
using Process.Summary;

using ReactiveUI;

public class SelectedProcessListViewModel : BaseSelectedItemListViewModel<ProcessSummaryViewModel>
{
    /// <summary>
    /// Leaving options null gives the default, under which BackCommand is disabled. Pass
    /// SelectedItemListOptions.From(true) to allow popping the navigation stack.
    /// </summary>
    public SelectedProcessListViewModel(
        ILogger logger,
        ISchedulerProvider schedulerProvider,
        IEventTracker eventTracker,
        IErrorTracker errorTracker,
        ILocalNavigationComponentWithNavigationService localNavigationComponentWithNavigationService,
        IObservable<IChangeSet<ProcessSummaryViewModel>> changeSetObservable,
        IObserver<ProcessSummaryViewModel> deselectViewModelObserver,
        SelectedItemListOptions? options = null)
        : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker,
            localNavigationComponentWithNavigationService,
            changeSetObservable,
            deselectViewModelObserver,
            options)
    {
    }
}
}
