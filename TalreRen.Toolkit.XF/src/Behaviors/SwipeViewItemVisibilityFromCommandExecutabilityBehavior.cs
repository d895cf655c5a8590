/*
 * Hides a SwipeView's left and right swipe items whose command cannot execute, and shows them
 * again once it can. For each SwipeItems collection, ManageSwipeItems keeps a backing set of every
 * SwipeItem seen there and follows each item's ReactiveUI CanExecute stream. On a change it
 * rebuilds the collection from that set on the main thread. Each side's subscriptions sit in a
 * SerialDisposable, so replacing LeftItems or RightItems disposes the old collection's
 * subscriptions, and everything is released through the behavior's Disposables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public class SwipeViewItemVisibilityFromCommandExecutabilityBehavior : BaseBehavior<SwipeView>
    {
        protected override void OnAttachedTo(SwipeView view)
        {
            base.OnAttachedTo(view);

            var leftItemsSerialDisposable =
                new SerialDisposable()
                .DisposeWith(Disposables);

            var rightItemsSerialDisposable =
                new SerialDisposable()
                .DisposeWith(Disposables);

            Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                h => view.PropertyChanged += h,
                h => view.PropertyChanged -= h)
                .Subscribe(args =>
                {
                    var propertyName = args.EventArgs.PropertyName;

                    if (propertyName == SwipeView.LeftItemsProperty.PropertyName)
                    {
                        leftItemsSerialDisposable.Disposable = ManageSwipeItems(view.LeftItems);
                    }
                    else if (propertyName == SwipeView.RightItemsProperty.PropertyName)
                    {
                        rightItemsSerialDisposable.Disposable = ManageSwipeItems(view.RightItems);
                    }
                })
                .DisposeWith(Disposables);

            leftItemsSerialDisposable.Disposable = ManageSwipeItems(view.LeftItems);
            rightItemsSerialDisposable.Disposable = ManageSwipeItems(view.RightItems);
        }

        IDisposable ManageSwipeItems(SwipeItems swipeItems)
        {
            var compositeDisposable = new CompositeDisposable();

            if (swipeItems != null)
            {
                var swipeItemsObservingDisposable =
                    new SerialDisposable()
                    .DisposeWith(compositeDisposable);

                // Each signal asks for a rebuild; the Throttle below merges a burst into one
                // rebuild 250 ms after the last signal, StartWith adds one at subscription, and
                // the work runs on the main thread because it edits the collection.
                var updateSwipeIemsSubject = new Subject<Unit>();
                // Holds every SwipeItem seen in this collection, hidden ones included, so a hidden
                // item can come back; an item removed from the collection also stays here and is
                // re-added by the next rebuild if it can execute.
                var backingSet = new HashSet<SwipeItem>();

                // Rebuild SwipeItems on SwipeItems changed
                updateSwipeIemsSubject
                    .Throttle(TimeSpan.FromMilliseconds(250))
                    .StartWith(Unit.Default)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(_ =>
                    {
                        // Clear and Add raise CollectionChanged on this same collection; the
                        // tracking handler then finds no new items and returns early, so a rebuild
                        // does not trigger itself.
                        swipeItems.Clear();

                        foreach(var swipeItem in backingSet)
                        {
                            // An item with no command, or whose CanExecute with its
                            // CommandParameter is false, stays out.
                            if (swipeItem.Command?.CanExecute(swipeItem.CommandParameter) == true)
                            {
                                swipeItems.Add(swipeItem);
                            }
                        }
                    })
                    .DisposeWith(compositeDisposable);

                // Keep track of added or removed SwipeItemsView children
                Observable.FromEventPattern<System.Collections.Specialized.NotifyCollectionChangedEventHandler, System.Collections.Specialized.NotifyCollectionChangedEventArgs>(
                    h => swipeItems.CollectionChanged += h,
                    h => swipeItems.CollectionChanged -= h)
                    .Select(_ => Unit.Default)
                    .StartWith(Unit.Default)
                    .Subscribe(_ =>
                    {

                        var anyChanges = false;

                        foreach(var swipeItem in swipeItems)
                        {
                            // Only SwipeItem instances are tracked; other kinds of entries never
                            // reach the backing set, so the next rebuild's Clear removes them.
                            if (swipeItem is SwipeItem menuItem)
                            {
                                // HashSet.Add returns false for an item already in the set, so
                                // anyChanges turns true only when a new item appears.
                                anyChanges |= backingSet.Add(menuItem);
                            }
                        }

                        if (!anyChanges)
                        {
                            return;
                        }

                        var observingDisposable = new CompositeDisposable();
                        // Assigning the SerialDisposable disposes the previous per-item
                        // subscriptions, so every item in the set, old or new, ends up with one
                        // subscription.
                        swipeItemsObservingDisposable.Disposable = observingDisposable;

                        foreach(var swipeItem in backingSet)
                        {
                            // Observe MenuItem command PropertyChanged to update to evaluation of its
                            // executability and the SwipeItem availability
                            Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                                h => swipeItem.PropertyChanged += h,
                                h => swipeItem.PropertyChanged -= h)
                                .Where(x => x.EventArgs.PropertyName == MenuItem.CommandProperty.PropertyName)
                                .Select(_ => Unit.Default)
                                .StartWith(Unit.Default)
                                .Select(_ => (swipeItem.Command as IReactiveCommand)?.CanExecute)
                                .Where(canExecute => canExecute != null)
                                .Switch()
                                .DistinctUntilChanged()
                                .Subscribe(canExecute =>
                                {
                                    // The stream is re-selected whenever the item's Command is
                                    // swapped; a command that is not an IReactiveCommand yields no
                                    // stream and is re-checked only when another rebuild runs.
                                    // Each distinct value, the first included, requests a rebuild.
                                    updateSwipeIemsSubject.OnNext(Unit.Default);
                                })
                                .DisposeWith(observingDisposable);
                        }

                    })
                    .DisposeWith(compositeDisposable);
            }

            return compositeDisposable;
        }
    }
}
