/*
 * Keeps a step progress bar scrolled to its first step whose status is InProgress. The
 * ScrollingTrigger flags choose when this happens: on attach, when ItemsSource is replaced, when a
 * step's StepStatus changes, and after the user has left the bar unscrolled for
 * NotScrolledTimeoutTimeSpan. To see status changes, it subscribes to the items collection and to
 * each Step's PropertyChanged, adding and removing those handlers as the source or its items come
 * and go. A one-shot timer, restarted on each Scrolled event, provides the timeout, and its
 * callback is moved to the main thread before scrolling.
 */
using TalreRen.Toolkit.XF.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using Timer = System.Timers.Timer;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public class StepProgressBarFocusOnInProgressStepBehavior : BaseBehavior<BaseStepProgressBar>
    {
        /// <summary>
        /// Passed unchanged to ScrollTo; MakeVisible by default.
        /// </summary>
        public static readonly BindableProperty ScrollToPositionProperty = BindableProperty.Create(
            nameof(ScrollToPosition),
            typeof(ScrollToPosition),
            typeof(StepProgressBarFocusOnInProgressStepBehavior),
            ScrollToPosition.MakeVisible);

        public static readonly BindableProperty AnimateScrollProperty = BindableProperty.Create(
            nameof(AnimateScroll),
            typeof(bool),
            typeof(StepProgressBarFocusOnInProgressStepBehavior),
            true);

        /// <summary>
        /// During propertyChanging the getter still returns the old flags, so the Scrolled handler
        /// they required is removed before the new flags hook it again; both run only when attached
        /// because they touch View.
        /// </summary>
        public static readonly BindableProperty ScrollingTriggerProperty = BindableProperty.Create(
            nameof(ScrollingTrigger),
            typeof(ScrollingTrigger),
            typeof(StepProgressBarFocusOnInProgressStepBehavior),
            ScrollingTrigger.All,
            propertyChanging: (bindable, oldValue, newValue) =>
            {
                var behavior = (StepProgressBarFocusOnInProgressStepBehavior)bindable;
                if (behavior.IsAttached)
                    behavior.OnScrollingTriggerChanging();
            },
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var behavior = (StepProgressBarFocusOnInProgressStepBehavior)bindable;
                if (behavior.IsAttached)
                    behavior.OnScrollingTriggerChanged();
            });

        /// <summary>
        /// A new span stops any pending countdown; the next Scrolled event starts it again with the
        /// new interval.
        /// </summary>
        public static readonly BindableProperty NotScrolledTimeoutTimeSpanProperty = BindableProperty.Create(
            nameof(NotScrolledTimeoutTimeSpan),
            typeof(TimeSpan),
            typeof(StepProgressBarFocusOnInProgressStepBehavior),
            TimeSpan.FromSeconds(4),
            propertyChanged: (bindable, oldValue, newValue) =>
                ((StepProgressBarFocusOnInProgressStepBehavior)bindable).UpdateNotScrolledTimeoutTimeSpan());

        /// <summary>
        /// AutoReset false makes the timer fire once per Start rather than repeatedly.
        /// </summary>
        private readonly Timer _scrollingTimeoutTimer;

        public StepProgressBarFocusOnInProgressStepBehavior() : base()
        {
            _scrollingTimeoutTimer = new Timer { AutoReset = false };
        }

        public ScrollToPosition ScrollToPosition
        {
            get => (ScrollToPosition)GetValue(ScrollToPositionProperty);
            set => SetValue(ScrollToPositionProperty, value);
        }

        public bool AnimateScroll
        {
            get => (bool)GetValue(AnimateScrollProperty);
            set => SetValue(AnimateScrollProperty, value);
        }

        public ScrollingTrigger ScrollingTrigger
        {
            get => (ScrollingTrigger)GetValue(ScrollingTriggerProperty);
            set => SetValue(ScrollingTriggerProperty, value);
        }

        public TimeSpan NotScrolledTimeoutTimeSpan
        {
            get => (TimeSpan)GetValue(NotScrolledTimeoutTimeSpanProperty);
            set => SetValue(NotScrolledTimeoutTimeSpanProperty, value);
        }

        /// <summary>
        /// ItemsSource handling runs before the OnAttached check, so with ScrollingTrigger.All the
        /// bar is scrolled twice during attach.
        /// </summary>
        protected override void OnAttachedTo(BaseStepProgressBar view)
        {
            base.OnAttachedTo(view);
            view.PropertyChanging += OnViewPropertyChanging;
            _scrollingTimeoutTimer.Elapsed += ScrollingTimeoutTimerElapsed;
            HandleItemsSource();
            UpdateNotScrolledTimeoutTimeSpan();
            OnScrollingTriggerChanged();

            if (ScrollingTrigger.HasFlag(ScrollingTrigger.OnAttached))
                ScrollToFirstInProgressStep();
        }

        /// <summary>
        /// Unhooks the current source and its steps so their event handlers no longer keep a
        /// reference to this behavior.
        /// </summary>
        protected override void OnDetachingFrom(BaseStepProgressBar view)
        {
            base.OnDetachingFrom(view);
            view.PropertyChanging -= OnViewPropertyChanging;
            _scrollingTimeoutTimer.Elapsed -= ScrollingTimeoutTimerElapsed;
            if (view.ItemsSource is INotifyCollectionChanged collection)
                collection.CollectionChanged -= OnListViewItemsSourceCollectionChanged;

            UnsubscribeToStepChange(view.ItemsSource?.Cast<Step>());
        }

        protected override void OnViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewPropertyChanged(sender, e);
            // Only the newly assigned source is handled here; the previous one is released in
            // OnViewPropertyChanging, which sees it before the swap.
            if (e.PropertyName == BaseStepProgressBar.ItemsSourceProperty.PropertyName)
                HandleItemsSource();
        }

        private void OnViewPropertyChanging(object sender, Xamarin.Forms.PropertyChangingEventArgs args)
        {
            // PropertyChanging fires before the new value is stored, so ItemsSource here is still
            // the old collection.
            if (args.PropertyName != ItemsView.ItemsSourceProperty.PropertyName
                || !(sender is ListView listView)) return;

            if (listView.ItemsSource is INotifyCollectionChanged collection)
                collection.CollectionChanged -= OnListViewItemsSourceCollectionChanged;

            UnsubscribeToStepChange(listView.ItemsSource?.Cast<Step>());
        }

        private void HandleItemsSource()
        {
            if (!IsAttached) return;

            var itemsSource = View.ItemsSource;
            if (itemsSource is INotifyCollectionChanged itemsSourceObservableList)
                itemsSourceObservableList.CollectionChanged += OnListViewItemsSourceCollectionChanged;

            // Cast is lazy and throws InvalidCastException during enumeration if an item is not a
            // Step.
            SubscribeToStepChange(itemsSource?.Cast<Step>());

            if (ScrollingTrigger.HasFlag(ScrollingTrigger.OnItemsSourceChanged))
                ScrollToFirstInProgressStep();
        }

        private void OnListViewItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Only Add and Remove adjust step subscriptions; Replace, Move and Reset leave them
            // unchanged, and no collection change scrolls by itself.
            if (args.Action == NotifyCollectionChangedAction.Add)
            {
                SubscribeToStepChange(args.NewItems?.Cast<Step>());
            }
            else if (args.Action == NotifyCollectionChangedAction.Remove)
            {
                UnsubscribeToStepChange(args.OldItems?.Cast<Step>());
            }
        }

        private void UpdateNotScrolledTimeoutTimeSpan()
        {
            _scrollingTimeoutTimer.Stop();
            // Uses the span's TotalMilliseconds; System.Timers.Timer rejects a zero or negative
            // interval with an ArgumentException.
            _scrollingTimeoutTimer.Interval = NotScrolledTimeoutTimeSpan.TotalMilliseconds;
        }

        private void OnScrollingTriggerChanged()
        {
            var scrollingTrigger = ScrollingTrigger;
            // The timer is not started here, so the first timeout counts from the first scroll
            // after this handler is added.
            if (scrollingTrigger.HasFlag(ScrollingTrigger.NotScrolledTimeout))
            {
                _scrollingTimeoutTimer.Stop();
                View.Scrolled += StepPropressBarScrolled;
            }
        }

        private void OnScrollingTriggerChanging()
        {
            var scrollingTrigger = ScrollingTrigger;
            if (scrollingTrigger.HasFlag(ScrollingTrigger.NotScrolledTimeout))
            {
                _scrollingTimeoutTimer.Stop();
                View.Scrolled -= StepPropressBarScrolled;
            }
        }

        /// <summary>
        /// Restarting on each scroll event makes the timeout count from the last scroll; with the
        /// default 4 seconds, the bar jumps back 4 seconds after scrolling stops.
        /// </summary>
        private void StepPropressBarScrolled(object sender, ScrolledEventArgs e)
        {
            _scrollingTimeoutTimer.Stop();
            _scrollingTimeoutTimer.Start();
        }

        private void SubscribeToStepChange(IEnumerable<Step> steps)
        {
            if (steps is null) return;
            foreach (var step in steps)
                step.PropertyChanged += OnStepPropertyChangedChanged;
        }

        private void UnsubscribeToStepChange(IEnumerable<Step> steps)
        {
            if (steps is null) return;
            foreach (var step in steps)
                step.PropertyChanged -= OnStepPropertyChangedChanged;
        }

        /// <summary>
        /// Ignores changes to other Step properties, and does nothing unless InProgressStepChanged
        /// is among the flags.
        /// </summary>
        private void OnStepPropertyChangedChanged(object o, PropertyChangedEventArgs args)
        {
            if (!IsAttached
                || args.PropertyName != Step.StepStatusProperty.PropertyName
                || !ScrollingTrigger.HasFlag(ScrollingTrigger.InProgressStepChanged)) return;

            ScrollToFirstInProgressStep();
        }

        private void ScrollingTimeoutTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread and scrolling touches the view, so the
            // work is posted to the main thread, where IsAttached is checked again.
            Device.BeginInvokeOnMainThread(ScrollToFirstInProgressStep);
        }

        private void ScrollToFirstInProgressStep()
        {
            if (!IsAttached || View.ItemsSource is null) return;

            // The first InProgress step in source order wins; null items are skipped by the
            // null-conditional check, and when no step is in progress the bar stays where it is.
            var inProgressEvent = View.ItemsSource.Cast<Step>()?
                .FirstOrDefault(s => s?.StepStatus == StepStatus.InProgress);
            if (inProgressEvent is null) return;
            View.ScrollTo(inProgressEvent, ScrollToPosition, AnimateScroll);
        }
    }
}
