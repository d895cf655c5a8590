/*
 * Holds the local navigation component for the selected-items screen and exposes that one object
 * through two interfaces: a narrower public one and a wider internal one that includes
 * navigation-service access.
 */
namespace Presentation.ViewModel.LinkField.Add.Item
{
using global::Common.Contract.Logger;
using global::Common.Extension;
using global::Common.Reactive.Contract.Provider;

using Contract.ErrorTracking;
using Contract.EventTracking;

using Presentation.ViewModel.Common.LocalNavigation;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

public class SelectedItemsViewModel : ActivableBaseViewModel
{
    private readonly ILocalNavigationComponentWithNavigationService _localNavigationComponentWithNavigationService;

    public SelectedItemsViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, ILocalNavigationComponentWithNavigationService localNavigationComponentWithNavigationService)
        : base(logger, schedulerProvider, eventTracker, errorTracker)
    {
        localNavigationComponentWithNavigationService.AssertNotNull(nameof(localNavigationComponentWithNavigationService));

        _localNavigationComponentWithNavigationService = localNavigationComponentWithNavigationService;
    }

    /// <summary>
    /// The setter is private, and the Reactive attribute raises property-change notifications
    /// whenever the value is assigned.
    /// </summary>
    [Reactive]
    public string SelectedCountTitle { get; private set; }

    /// <summary>
    /// This is the same instance as the internal property below, seen only through its narrower
    /// public interface.
    /// </summary>
    public ILocalNavigationComponent LocalNavigationComponent => _localNavigationComponentWithNavigationService;

    /// <summary>
    /// Gives code in this assembly the wider interface of the component, including
    /// navigation-service access.
    /// </summary>
    internal ILocalNavigationComponentWithNavigationService LocalNavigationComponentWithNavigationService => _localNavigationComponentWithNavigationService;
}
}
