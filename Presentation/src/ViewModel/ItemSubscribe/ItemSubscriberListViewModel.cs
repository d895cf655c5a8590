/*
 * Shows an item's subscribers and lets the user add new ones. Service subscribers and users picked
 * in a modal share one source list of (isNew, user) pairs. That list is sorted, turned into
 * removable item view models and bound to a read-only collection for the view. Marking an item
 * removed deletes its pair. Save sends only the new users to the service and then pops the
 * navigation stack, and it is enabled only while the service allows adding and at least one new
 * user is present.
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
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Subscriber;
using Business.Contract.Model.User;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.ViewModel.Picker.User;
using Presentation.ViewModel.User;
using ReactiveUI;

namespace Presentation.ViewModel.ItemSubscribe
{
  public class ItemSubscriberListViewModel : BaseViewModel
  {
    private readonly INavigationService _navigationService;
    private readonly IItemSubscriberService _itemSubscriberService;
    private readonly Func<IUser, IObservable<bool>, UserGeneralUseRemovableItemViewModel> _userGeneralUseRemovableItemViewModelFactory;
    private readonly Func<IObservable<Func<UserOptionViewModel, bool>>, UserPickerViewModel.UserPickerOptions?, UserPickerViewModel> _userPickerViewModelFactory;

    private readonly ReactiveCommand<Unit, Unit> _backCommand;

    private readonly ReadOnlyObservableCollection<UserGeneralUseRemovableItemViewModel> _userSubscribers;
    private readonly ReactiveCommand<Unit, Unit> _saveCommand;
    private readonly ReactiveCommand<Unit, Unit> _addUserCommand;


    public ItemSubscriberListViewModel(
      ILogger logger,
      ISchedulerProvider schedulerProvider,
      IEventTracker eventTracker,
      IErrorTracker errorTracker,
      INavigationService navigationService,
      IItemSubscriberService itemSubscriberService,
      Func<IUser, IObservable<bool>, UserGeneralUseRemovableItemViewModel> userGeneralUseRemovableItemViewModelFactory,
      Func<IObservable<Func<UserOptionViewModel, bool>>, UserPickerViewModel.UserPickerOptions?, UserPickerViewModel> userPickerViewModelFactory)
      : base(logger, schedulerProvider, eventTracker, errorTracker)
    {
      _navigationService = navigationService.AssertNotNull(nameof(navigationService));
      _itemSubscriberService = itemSubscriberService.AssertNotNull(nameof(itemSubscriberService));
      _userGeneralUseRemovableItemViewModelFactory = userGeneralUseRemovableItemViewModelFactory.AssertNotNull(nameof(userGeneralUseRemovableItemViewModelFactory));
      _userPickerViewModelFactory = userPickerViewModelFactory.AssertNotNull(nameof(userPickerViewModelFactory));


      // Single store for the screen: isNew is true only for users picked during this visit, and
      // false for entries loaded from the service.
      var usersBackingSourceList = new SourceList<(bool isNew, IUser user)>();

      // Descending on the bool puts new users first, then names ascend; a new "Zoe" comes before
      // an existing "Adam". Each item view model gets isNew as a one-value observable, and binding
      // runs on the main thread.
      usersBackingSourceList
      .Connect()
      .Sort(
        SortExpressionComparer<(bool isNew, IUser user)>.Descending(x => x.isNew)
        .ThenByAscending(x => x.user!.DisplayName))
      .Transform(x => _userGeneralUseRemovableItemViewModelFactory(x.user, Observable.Return(x.isNew)), transformOnRefresh: false)
      .ObserveOn(SchedulerProvider.MainThreadScheduler)
      .Bind(out _userSubscribers)
      .Subscribe()
      .DisposeWith(Disposables);

      // notifyOnInitialValue also catches items that are already marked when they enter the
      // collection. The pair to delete is found by matching user Id, so it works for both new and
      // existing entries.
      _userSubscribers.ToObservableChangeSet()
      .WhenPropertyChanged(x => x.IsMarkedRemoved, notifyOnInitialValue: true)
      .Where(x => x.Value)
      .Select(x => x.Sender)
      .Subscribe(user => { usersBackingSourceList.Remove(usersBackingSourceList.Items.FirstOrDefault(x => x.user?.Id == user.User?.Id)); })
      .DisposeWith(Disposables);

      // Each emission replaces the whole list inside one Edit, so the view gets a single change
      // set, and any unsaved new users are dropped along with the old entries.
      _itemSubscriberService.ObserveSubscribers()
      .Subscribe(subscribers =>
      {
        usersBackingSourceList.Edit(l =>
        {
          l.Clear();
          l.AddRange(subscribers.Select(t => (false, t.User)));
        });
      });

      _addUserCommand = ReactiveCommand.CreateFromTask(
        async () =>
        {
          EventTracker.UserEvent("Add a user");
          // The picker's filter is rebuilt whenever the list changes, hiding every user whose Id
          // is already listed, whether new or existing. StartWithEmpty lets the filter emit at
          // once.
          var userPickerViewModel = _userPickerViewModelFactory(
            usersBackingSourceList
              .Connect()
              .StartWithEmpty()
              .ToCollection()
              .Select(c =>
              {
                var alreadyAddedUsers = new HashSet<string>(c.Select(x => x.user.Id));
                return new Func<UserOptionViewModel, bool>(u => !alreadyAddedUsers.Contains(u.Option.Id));
              }),
            UserPickerViewModel.UserPickerOptions.From(
              closeWhenValueSelected: true,
              allowClearAction: false,
              selectionMode: UserPickerViewModel.SelectionMode.ByUser |
                             UserPickerViewModel.SelectionMode.ByTeam |
                             UserPickerViewModel.SelectionMode.ByTeamProfile));
          
          // The task subscribes to the first action before the modal is presented, so a result
          // raised during presentation is not missed.
          var dataInputDisposeTask = userPickerViewModel.ActionObservable.FirstAsync().ToTask();
          await _navigationService.PresentModalAsync(userPickerViewModel);
          var dataInputResult = await dataInputDisposeTask;
          // Waits until the picker is actually hidden before the list is changed.
          await userPickerViewModel.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstOrDefaultAsync();

          // Only a Set result adds a user; it enters as new, so the sort places it at the top.
          if (dataInputResult.Action == DataInputResultAction.Set) usersBackingSourceList.Add((true, dataInputResult.Value!.Option));
        }).HandleException(this);

      // StartWith(false) supplies an initial value. For example, if the service allows adding but
      // there are no new users, canSave is false.
      var canSave = Observable.CombineLatest(
        _itemSubscriberService.CanAddSubscriber,
        usersBackingSourceList
          .Connect()
          .ToCollection()
          .Select(c => c.Any(x => x.isNew))
          .StartWith(false),
        (canUpdate, hasNewUsers) => canUpdate && hasNewUsers);

      _saveCommand = ReactiveCommand.CreateFromTask(async () =>
      {
        EventTracker.UserEvent("Save");
        // The new users are copied into a list before the await, so later list edits do not affect
        // what is sent.
        await _itemSubscriberService.AddSubscribersAsync(usersBackingSourceList.Items.Where(x => x.isNew).Select(x => x.user).ToList());
        await _navigationService.PopNavigationStackAsync();
      }, canSave.ObserveOn(SchedulerProvider.MainThreadScheduler))
        .HandleException(this);

      // Back leaves without saving, so picked users are not sent to the service.
      _backCommand = ReactiveCommand.CreateFromTask(() =>
      {
        EventTracker.UserEvent("Back");
        return _navigationService.PopNavigationStackAsync();
      }).HandleException(this);
    }

    public ReadOnlyObservableCollection<UserGeneralUseRemovableItemViewModel> UserSubscribers => _userSubscribers;
    public ReactiveCommand<Unit, Unit> AddUserCommand => _addUserCommand;
    public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;
    public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;
  }
}
