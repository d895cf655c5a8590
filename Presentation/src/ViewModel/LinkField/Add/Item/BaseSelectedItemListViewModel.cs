/*
 * Generic base for screens that list selected items. It exposes Items, built from an injected
 * change-set stream, a command that deselects an item by passing it to an injected observer, and a
 * back command. Items is built lazily on first read: the stream is bound into a read-only
 * collection, and items are disposed as they leave it. Whether back navigation is allowed is fixed
 * by the options at construction.
 */
namespace Presentation.ViewModel.LinkField.Add.Item
{
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using global::Common.Contract.Logger;
using global::Common.Extension;
using global::Common.Reactive.Contract.Provider;

using Contract.ErrorTracking;
using Contract.EventTracking;

using DynamicData;

using Presentation.ViewModel.Common.LocalNavigation;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

using Extension;

public class BaseSelectedItemListViewModel<TViewModel> : ActivableBaseViewModel
    where TViewModel : class, IActivatableViewModel
{
    private readonly ILocalNavigationComponentWithNavigationService _localNavigationComponentWithNavigationService;
    private readonly IObservable<DynamicData.IChangeSet<TViewModel>> _changeSetObservable;
    private readonly IObserver<TViewModel> _deselectViewModelObserver;
    private readonly SelectedItemListOptions _options;

    /// <summary>
    /// Deferring the work means the change-set stream is only subscribed the first time Items is
    /// read, not in the constructor.
    /// </summary>
    private readonly Lazy<ReadOnlyObservableCollection<TViewModel>> _lazyItems;

    private readonly ReactiveCommand<TViewModel, Unit> _deselectItemCommand;
    private readonly ReactiveCommand<Unit, Unit> _backCommand;

    protected BaseSelectedItemListViewModel(
        ILogger logger,
        ISchedulerProvider schedulerProvider,
        IEventTracker eventTracker,
        IErrorTracker errorTracker,
        ILocalNavigationComponentWithNavigationService localNavigationComponentWithNavigationService,
        IObservable<DynamicData.IChangeSet<TViewModel>> changeSetObservable,
        IObserver<TViewModel> deselectViewModelObserver,
        SelectedItemListOptions? options = null)
        : base(logger, schedulerProvider, eventTracker, errorTracker)
    {
        localNavigationComponentWithNavigationService.AssertNotNull(nameof(localNavigationComponentWithNavigationService));
        changeSetObservable.AssertNotNull(nameof(changeSetObservable));
        deselectViewModelObserver.AssertNotNull(nameof(deselectViewModelObserver));

        _localNavigationComponentWithNavigationService = localNavigationComponentWithNavigationService;
        _changeSetObservable = changeSetObservable;
        _deselectViewModelObserver = deselectViewModelObserver;
        // When no options are passed, Default() is used, where CanPopNavigationStack is false, so
        // BackCommand starts and stays disabled.
        _options = options ?? SelectedItemListOptions.Default();

        _lazyItems = this.CreateLazyReadOnlyObservableCollection(InitItems);

        // Deselecting does not touch Items directly; the item leaves the list only if the owner's
        // change-set stream later emits its removal.
        _deselectItemCommand = ReactiveCommand.Create<TViewModel>(vm =>
        {
            _deselectViewModelObserver.OnNext(vm);
        });

        // The canExecute is a constant Observable.Return, so enablement never changes after
        // construction.
        _backCommand = ReactiveCommand.CreateFromTask(() =>
        {
            return _localNavigationComponentWithNavigationService.PopNavigationStackAsync(false);
        }, Observable.Return(_options.CanPopNavigationStack));
    }

    public ReadOnlyObservableCollection<TViewModel> Items => _lazyItems.Value;

    public ReactiveCommand<TViewModel, Unit> DeselectItemCommand => _deselectItemCommand;

    public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

    private ReadOnlyObservableCollection<TViewModel> InitItems()
    {
        // DisposeMany disposes items as they are removed, and the remaining ones when the
        // subscription ends. Holding the subscription in Disposables keeps Items live for the view
        // model's lifetime.
        _changeSetObservable
            .DisposeMany()
            .Bind(out var items)
            .Subscribe()
            .DisposeWith(Disposables);

        return items;
    }

    /// <summary>
    /// The private constructor means instances come only from Default() or From(), whose flag
    /// defaults to false.
    /// </summary>
    public readonly struct SelectedItemListOptions
    {
        private SelectedItemListOptions(bool canPopNavigationStack)
        {
            CanPopNavigationStack = canPopNavigationStack;
        }

        public bool CanPopNavigationStack { get; }

        public static SelectedItemListOptions Default()
        {
            return From();
        }

        public static SelectedItemListOptions From(bool canPopNavigationStack = false)
        {
            return new SelectedItemListOptions(canPopNavigationStack);
        }
    }
}
}
