/*
 * Turns the values of ItemsSource into a horizontal timeline (a spacer, then start, middle and end
 * data points, then another spacer), exposes it through TimelineElements, and keeps one data point
 * selected through CurrentTimelineElement, which stays in step with the two-way CurrentItem. The
 * selection can change through the item command, the previous/next commands, a bound CurrentItem,
 * or a timer that fires once the user stops scrolling horizontally and picks the child under the
 * centre of the ScrollView. OnPropertyChanging and OnPropertyChanged send bindable-property
 * changes to handlers that deselect the old element, move the collection subscription, rebuild the
 * timer and scroll to the new selection. A one-slot semaphore serializes scroll animations, and
 * timer and animation callbacks return to the main thread before they touch the selection or the
 * views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Timers;
using System.Windows.Input;
using ReactiveUI;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimelineElementSelector : ContentView
    {
        #region Public Constructors

        /// <summary>
        /// Constructor for the <see cref="TimelineElementSelector"/> class.
        /// </summary>
        public TimelineElementSelector()
        {
            // Assign commands
            SelectItemCommand = new Command(SelectItem);

            // The previous command is disabled while the first data point of a multi-item list is
            // selected; a single item is wrapped as a middle element, so both commands stay
            // enabled and SelectPreviousItem/SelectNextItem stop at the spacers instead.
            SelectPreviousItemCommand = ReactiveCommand.Create(SelectPreviousItem,
                                                               this
                                                               .WhenAnyValue(x => x.CurrentTimelineElement)
                                                               .Select(item => item is not StartDataPointTimelineElement));

            // Mirrors the previous command: it is disabled only while the current element is the
            // end data point.
            SelectNextItemCommand = ReactiveCommand.Create(SelectNextItem,
                                                           this
                                                           .WhenAnyValue(x => x.CurrentTimelineElement)
                                                           .Select(item => item is not EndDataPointTimelineElement));

            // The commands are created before InitializeComponent so that XAML bindings to them
            // find non-null values.
            InitializeComponent();

            // The default duration comes from the default value creator and does not pass through
            // OnPropertyChanged, so the timer is built here; without this call it would stay null
            // until the duration was set, and the null-conditional Stop/Start calls in the scroll
            // handler would do nothing.
            OnAutoScrollingSelectionDurationChanged();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The BindableProperty for the CurrentItem property
        /// </summary>
        public static readonly BindableProperty CurrentItemProperty =
                BindableProperty.Create(nameof(CurrentItem),
                                        typeof(object),
                                        typeof(TimelineElementSelector),
                                        defaultValue: default,
                                        defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The Current item
        /// </summary>
        public object CurrentItem
        {
            get => GetValue(CurrentItemProperty);
            // Two-way by default, so a selection made inside the control flows back to the bound
            // source, and a value pushed from outside is mapped to its wrapper in
            // OnCurrentItemChanged.
            set => SetValue(CurrentItemProperty, value);
        }

        /// <summary>
        /// The BindableProperty for the ItemsSource property
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
                BindableProperty.Create(nameof(ItemsSource),
                                        typeof(IEnumerable),
                                        typeof(TimelineElementSelector),
                                        defaultValue: default,
                                        defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The items source
        /// </summary>
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            // Only the reference is watched; changes inside a collection are picked up only when
            // it implements INotifyCollectionChanged, through the subscription made in
            // OnItemsSourceChanged.
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// The BindableProperty for the ItemTemplate property
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty =
                BindableProperty.Create(nameof(ItemTemplate),
                                        typeof(DataTemplate),
                                        typeof(TimelineElementSelector),
                                        defaultValue: default,
                                        defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The data template for the single items
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// The BindableProperty for the ItemHeight property
        /// </summary>
        public static readonly BindableProperty ItemHeightProperty =
                BindableProperty.Create(nameof(ItemHeight),
                                        typeof(double),
                                        typeof(TimelineElementSelector),
                                        defaultValue: -1d,
                                        defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The height of the items
        /// </summary>
        public double ItemHeight
        {
            get => (double)GetValue(ItemHeightProperty);
            // Defaults to -1 while ItemWidth defaults to 50.
            set => SetValue(ItemHeightProperty, value);
        }

        /// <summary>
        /// The BindableProperty for the ItemWidth property
        /// </summary>
        public static readonly BindableProperty ItemWidthProperty =
                BindableProperty.Create(nameof(ItemWidth),
                                        typeof(double),
                                        typeof(TimelineElementSelector),
                                        defaultValue: 50d,
                                        defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The width of the items
        /// </summary>
        public double ItemWidth
        {
            get => (double)GetValue(ItemWidthProperty);
            set => SetValue(ItemWidthProperty, value);
        }

        /// <summary>
        /// The BindableProperty for the LineColor property
        /// </summary>
        public static readonly BindableProperty LineColorProperty = BindableProperty.Create(nameof(LineColor),
                                                                                            typeof(Color),
                                                                                            typeof(TimelineElementSelector),
                                                                                            defaultValue: Color.Red,
                                                                                            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// The main line color
        /// </summary>
        public Color LineColor
        {
            get => (Color)GetValue(LineColorProperty);
            set => SetValue(LineColorProperty, value);
        }

        /// <summary>
        /// The BindableProperty for the LineThickness property
        /// </summary>
        public static readonly BindableProperty LineThicknessProperty = BindableProperty.Create(nameof(LineThickness),
                                                                                                typeof(double),
                                                                                                typeof(TimelineElementSelector),
                                                                                                defaultValue: 5d,
                                                                                                defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// The thickness of the main line
        /// </summary>
        public double LineThickness
        {
            get => (double)GetValue(LineThicknessProperty);
            set => SetValue(LineThicknessProperty, value);
        }

        /// <summary>
        /// The BindableProperty for the CurrentTimelineElement property
        /// </summary>
        public static readonly BindableProperty CurrentTimelineElementProperty =
                BindableProperty.Create(nameof(CurrentTimelineElement),
                                        typeof(DataPointTimelineElement),
                                        typeof(TimelineElementSelector),
                                        defaultValue: default,
                                        defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The <see cref="BaseTimelineElement"/> that gets selected as current value.
        /// </summary>
        public DataPointTimelineElement CurrentTimelineElement
        {
            get => (DataPointTimelineElement)GetValue(CurrentTimelineElementProperty);
            // Only data points can be selected; spacers are never assigned here, because every
            // path that sets this property filters for DataPointTimelineElement first.
            set => SetValue(CurrentTimelineElementProperty, value);
        }

        /// <summary>
        /// The BindableProperty for the TimelineElements property
        /// </summary>
        public static readonly BindableProperty TimelineElementsProperty =
                BindableProperty.Create(nameof(TimelineElements),
                                        typeof(IList<BaseTimelineElement>),
                                        typeof(TimelineElementSelector),
                                        defaultValue: default,
                                        defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The base timeline elements list generated from the data points.
        /// </summary>
        public IList<BaseTimelineElement> TimelineElements
        {
            get => (IList<BaseTimelineElement>)GetValue(TimelineElementsProperty);
            // Rebuilt from scratch by ConvertItemsSource. ScrollToElementAsync relies on its
            // indexes matching TimelineContainer.Children one to one, spacers included.
            set => SetValue(TimelineElementsProperty, value);
        }

        /// <summary>
        /// The BindableProperty for the AutoScrollingSelectionDuration property
        /// </summary>
        public static readonly BindableProperty AutoScrollingSelectionDurationProperty =
                BindableProperty.Create(nameof(AutoScrollingSelectionDuration),
                                        typeof(TimeSpan),
                                        typeof(TimelineElementSelector),
                                        defaultValue: default,
                                        defaultBindingMode: BindingMode.OneWay,
                                        defaultValueCreator: _ => TimeSpan.FromMilliseconds(250));

        /// <summary>
        /// Gets or sets the duration a selected <see cref="BaseTimelineElement"/> is auto-selected after scrolling has stopped.
        /// </summary>
        public TimeSpan AutoScrollingSelectionDuration
        {
            get => (TimeSpan)GetValue(AutoScrollingSelectionDurationProperty);
            // Acts as a debounce interval: each horizontal user scroll restarts the countdown, so
            // with the default of 250 ms the element under the centre is selected only after the
            // scrolling has paused for a quarter of a second.
            set => SetValue(AutoScrollingSelectionDurationProperty, value);
        }

        /// <summary>
        /// The BindableProperty for the PreviousItemImageButtonStyle property
        /// </summary>
        public static readonly BindableProperty PreviousItemImageButtonStyleProperty =
                BindableProperty.Create(nameof(PreviousItemImageButtonStyle),
                                        typeof(Style),
                                        typeof(TimelineElementSelector),
                                        defaultValue: default,
                                        defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The style for the previous item button.
        /// </summary>
        public Style PreviousItemImageButtonStyle
        {
            get => (Style)GetValue(PreviousItemImageButtonStyleProperty);
            set => SetValue(PreviousItemImageButtonStyleProperty, value);
        }

        /// <summary>
        /// The BindableProperty for the NextItemImageButtonStyle property
        /// </summary>
        public static readonly BindableProperty NextItemImageButtonStyleProperty =
                BindableProperty.Create(nameof(NextItemImageButtonStyle),
                                        typeof(Style),
                                        typeof(TimelineElementSelector),
                                        defaultValue: default,
                                        defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The style for the next item button.
        /// </summary>
        public Style NextItemImageButtonStyle
        {
            get => (Style)GetValue(NextItemImageButtonStyleProperty);
            set => SetValue(NextItemImageButtonStyleProperty, value);
        }

        /// <inheritdoc/>
        public ICommand SelectItemCommand { get; }

        /// <inheritdoc/>
        public ICommand SelectPreviousItemCommand { get; }

        /// <inheritdoc/>
        public ICommand SelectNextItemCommand { get; }

        #endregion

        #region Methods

        /// <inheritdoc/>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The base call runs first, so the new value is already stored when the handlers below
            // read it.
            base.OnPropertyChanged(propertyName);

            // Note: We can use the propertyName as they match the BindableProperty.PropertyName values. This is only true if the user doesn't set a property name. This is handled by the [CallerMemberName] annotation.
            if (propertyName == CurrentTimelineElementProperty.PropertyName)
                OnCurrentTimelineElementChanged();
            else if (propertyName == CurrentItemProperty.PropertyName)
                OnCurrentItemChanged();
            else if (propertyName == ItemsSourceProperty.PropertyName)
                OnItemsSourceChanged();
            else if (propertyName == AutoScrollingSelectionDurationProperty.PropertyName)
                OnAutoScrollingSelectionDurationChanged();
        }

        /// <inheritdoc/>
        protected override void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            // Runs while the old value is still in place, which is the only moment the old element
            // can be deselected or the old collection and timer detached.
            base.OnPropertyChanging(propertyName);

            // Clearing IsSelected on the outgoing element keeps at most one element flagged, and
            // lets OnCurrentTimelineElementChanged use the flag to tell a new selection from one
            // already handled.
            if (propertyName == CurrentTimelineElementProperty.PropertyName && CurrentTimelineElement is not null)
                CurrentTimelineElement.IsSelected = false;
            else if (propertyName == ItemsSourceProperty.PropertyName)
                OnItemsSourceChanging();
            else if (propertyName == AutoScrollingSelectionDurationProperty.PropertyName)
                OnAutoScrollingSelectionDurationChanging();
        }

        private void SelectItem(object item)
        {
            // Spacers and foreign objects coming from the item template are ignored, so tapping a
            // spacer leaves the selection unchanged.
            if (item is not DataPointTimelineElement dataPointItem)
                return;

            CurrentTimelineElement = dataPointItem;
        }

        private void SelectPreviousItem()
        {
            // Without a selection or a list there is no position to step from.
            if (CurrentTimelineElement is null ||
                TimelineElements is null)
                return;

            // Get index of currently selected item
            var currentIndex = TimelineElements.IndexOf(CurrentTimelineElement);
            // Example: in [Spacer, Start, Middle, End, Spacer] with Middle at index 2, this gives
            // 1, so Start is selected. If the current element is not in the list, IndexOf gives -1
            // and this gives -2, which the next check rejects.
            var previousIndex = currentIndex - 1;

            if (previousIndex < 0)
                return;

            // Index 0 always holds the leading spacer, so stepping back from the first data point
            // ends here.
            if (TimelineElements[previousIndex] is not DataPointTimelineElement dataPointItem)
                return;

            CurrentTimelineElement = dataPointItem;
        }

        private void SelectNextItem()
        {
            if (CurrentTimelineElement is null ||
                TimelineElements is null)
                return;

            // Get index of currently selected item
            var currentIndex = TimelineElements.IndexOf(CurrentTimelineElement);
            // If the current element is missing from the list, IndexOf gives -1 and this gives 0,
            // which is the leading spacer and is rejected below.
            var nextIndex = currentIndex + 1;

            if (nextIndex >= TimelineElements.Count)
                return;

            // The last index holds the trailing spacer, so stepping forward from the last data
            // point ends here.
            if (TimelineElements[nextIndex] is not DataPointTimelineElement dataPointItem)
                return;

            CurrentTimelineElement = dataPointItem;
        }

        private void OnCurrentTimelineElementChanged()
        {
            // The pattern match also filters out null, so clearing the selection skips the flag
            // and the scroll but still clears CurrentItem below.
            if (CurrentTimelineElement is DataPointTimelineElement dataPointElement)
            {
                // An element that is already flagged as selected returns here, before both the
                // scroll and the CurrentItem update.
                if (dataPointElement.IsSelected)
                    return;

                // The flag is set before scrolling, so a repeated change to the same element
                // returns at the check above.
                dataPointElement.IsSelected = true;

                // Scroll to the newly selected element
                ScrollToElementAsync(dataPointElement);
            }

            // Setting CurrentItem runs OnCurrentItemChanged, which finds this same element and
            // stops at its equality check, so the two properties don't keep setting each other.
            CurrentItem = CurrentTimelineElement?.Item;
        }

        private void OnCurrentItemChanged()
        {
            // Update CurrentTimelineElement based on the newly provided CurrentItem
            var item = CurrentItem;
            // Scans the wrappers for the one whose Item equals the new value; spacers have no Item
            // and are skipped by the type test.
            var timelineElement = TimelineElements?.FirstOrDefault(e => e is DataPointTimelineElement dataPointElement && dataPointElement.Item == item) as DataPointTimelineElement;

            // A value that has no wrapper in the list leaves the current selection as it is.
            if (timelineElement is null)
                return;

            // Breaks the loop with OnCurrentTimelineElementChanged, which writes CurrentItem back
            // after every selection.
            if (timelineElement == CurrentTimelineElement)
                return;

            CurrentTimelineElement = timelineElement;
        }

        /// <summary>
        /// Called from OnPropertyChanging while the old source is still set, so its handler is
        /// detached before the new source is subscribed.
        /// </summary>
        private void OnItemsSourceChanging()
        {
            if (ItemsSource is INotifyCollectionChanged observableCollection)
                observableCollection.CollectionChanged -= ItemsSourceCollectionChanged;
        }

        private void OnItemsSourceChanged()
        {
            // Observe the source if it is an NotifyCollectionChanged instance
            if (ItemsSource is INotifyCollectionChanged observableCollection)
                observableCollection.CollectionChanged += ItemsSourceCollectionChanged;

            // Rebuilds at once, so the list reflects the new source even if it never raises
            // CollectionChanged.
            ConvertItemsSource();
        }

        private void OnAutoScrollingSelectionDurationChanging()
        {
            // The timer is null only before the constructor has built it.
            if (_scrollingAutoSellectionTimer is not null)
            {
                _scrollingAutoSellectionTimer.Stop();
                // The old timer is stopped and its handler removed before
                // OnAutoScrollingSelectionDurationChanged replaces it, so a pending countdown on
                // the old interval can't fire.
                _scrollingAutoSellectionTimer.Elapsed -= OnScrollviewAutoSelectionTimerElapsed;
            }
        }

        private void OnAutoScrollingSelectionDurationChanged()
        {
            // A new timer is created for every duration change; it starts stopped and is only
            // started by the scroll handler.
            _scrollingAutoSellectionTimer = new System.Timers.Timer(AutoScrollingSelectionDuration.TotalMilliseconds);
            _scrollingAutoSellectionTimer.Elapsed += OnScrollviewAutoSelectionTimerElapsed;
        }

        /// <summary>
        /// Runs on a System.Timers.Timer callback thread. It reads layout values here, and only the
        /// selection itself is moved to the main thread at the end.
        /// </summary>
        private void OnScrollviewAutoSelectionTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping the timer makes it fire once per pause in scrolling; the next user scroll
            // starts it again.
            _scrollingAutoSellectionTimer?.Stop();

            // Get current x position of the scroll view
            var middleX = ScrollView.ScrollX + (ScrollView.Width / 2);

            // Identify the timeline element we scrolled to
            var timelineElementIndex = -1;
            // Example: with ScrollX 300 and Width 200, the middle point is 400, and the child
            // whose bounds contain (400, Height / 2) is taken as the target.
            Element timelineElementView = default;
            // The loop does not break, so if several children contain the point, the last one
            // wins.
            for (int i = 0; i < TimelineContainer.Children.Count; i++)
            {
                // Get the child view and the bounds
                var child = TimelineContainer.Children[i];
                var childBounds = child.Bounds;
                if (childBounds.Contains(middleX, ScrollView.Height / 2))
                {
                    timelineElementIndex = i;
                    timelineElementView = child;
                }
            }

            // Nothing is selected when no child lies under the centre or the child's binding
            // context is not a timeline element.
            if (timelineElementIndex < 0 ||
                timelineElementView is not VisualElement visualElement ||
                visualElement.BindingContext is not BaseTimelineElement timelineElement)
                return;

            // Check if we scrolled on a spacer, then uses the 2nd or 2nd last element instead
            if (timelineElement is SpacerTimelineElement)
            {
                // Centring on the leading spacer is read as the first data point at index 1.
                if (timelineElementIndex == 0 && TimelineContainer.Children.Count > 1)
                {
                    // Get second item
                    var secondChild = TimelineContainer.Children[1];
                    timelineElement = secondChild.BindingContext as BaseTimelineElement;
                    visualElement = secondChild;
                }
                else if (timelineElementIndex == TimelineContainer.Children.Count - 1 && TimelineContainer.Children.Count > 0)
                {
                    // Get second last item
                    var secondLastChild = TimelineContainer.Children[TimelineContainer.Children.Count - 2];
                    // Centring on the trailing spacer is read as the last data point, the child
                    // just before it.
                    timelineElement = secondLastChild.BindingContext as BaseTimelineElement;
                    visualElement = secondLastChild;
                }
            }

            // Spacers, and any other non-data-point element found here, are skipped.
            if (timelineElement is not DataPointTimelineElement dataPointElement)
                return;

            // CurrentTimelineElement is a bindable property whose change handlers scroll and raise
            // bindings, so it is set on the main thread rather than on the timer thread.
            Dispatcher.BeginInvokeOnMainThread(() =>
            {
                CurrentTimelineElement = dataPointElement;
            });
        }

        /// <summary>
        /// Any Add, Remove, Reset or Move rebuilds the whole wrapper list instead of patching it.
        /// </summary>
        private void ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => ConvertItemsSource();

        /// <summary>
        /// Wrapping each item gives it a per-element IsSelected flag and a start, middle or end
        /// role, without changing the caller's objects.
        /// </summary>
        private void ConvertItemsSource()
        {
            // We need to re-wrap the items in our own objects to make sure updates are possible (e.g.: isSelected property)
            if (ItemsSource is null)
            {
                // Both a null source and an empty one produce an empty list without spacers, and
                // leave CurrentItem unchanged.
                TimelineElements = new List<BaseTimelineElement>();
                return;
            }

            // The source is copied once, so the index and count used below refer to the same
            // snapshot.
            var items = ItemsSource.Cast<object>().ToList();

            if (!items.Any())
            {
                TimelineElements = new List<BaseTimelineElement>();
                return;
            }

            // Setup the new timeline elements
            var timelineElements = new List<BaseTimelineElement>();
            // Example: three items become Start, Middle, End; two become Start, End; a single item
            // becomes Middle, so neither command treats it as a boundary.
            for (int i = 0; i < items.Count; i++)
            {
                // Convert the element 
                var element = i == 0 ? items.Count == 1 ? new MiddleDataPointTimelineElement() : new StartDataPointTimelineElement() :
                              i == items.Count - 1 ? new EndDataPointTimelineElement() : (DataPointTimelineElement)new MiddleDataPointTimelineElement();

                element.Item = items[i];

                timelineElements.Add(element);
            }

            // Add spacers at the start and end of the list
            timelineElements.Insert(0, new SpacerTimelineElement());
            // The spacers are added after the data points, which shifts every data point up by one
            // index. The index checks in SelectPreviousItem, SelectNextItem and the timer handler
            // rely on this.
            timelineElements.Add(new SpacerTimelineElement());

            // Assigning a new list replaces any previous one, so wrappers from an earlier
            // conversion are no longer referenced by the control.
            TimelineElements = timelineElements;

            // Check if the CurrentItem is part of the list
            if (CurrentItem is null || !items.Contains(CurrentItem))
            {
                // Nope - set the first element
                CurrentItem = (TimelineElements?.FirstOrDefault(e => e is DataPointTimelineElement) as DataPointTimelineElement).Item;
            }
            else
                OnCurrentItemChanged();
        }

        private void ScrollListenerEffectOnScrolled(object sender, Effects.ScrolledEventArgs e)
        {
            if (e.ScrollSource != ScrollSource.UserInteraction || e.Dx == 0)
                return; // We only need to update the selection on x scrolls

            // Restart the scrolling timer
            _scrollingAutoSellectionTimer?.Stop();
            // Stop followed by Start restarts the countdown from zero, so the timer fires only
            // after the user has stopped scrolling horizontally for the full duration. Vertical or
            // programmatic scrolls return above and don't delay it.
            _scrollingAutoSellectionTimer?.Start();
        }

        /// <summary>
        /// Returns at once; the scroll happens later, after the semaphore is acquired and the work
        /// has moved back to the main thread.
        /// </summary>
        private void ScrollToElementAsync(BaseTimelineElement timelineElement, bool animate = true)
        {
            // A zero content size means layout has not run yet. The call is queued again on the
            // main-thread scheduler and repeats until a size exists; the 1 is only the state
            // argument, which the lambda ignores.
            if (ScrollView.ContentSize == Size.Zero)
            {
                // Scrollview sizes haven't been allocated yet
                RxApp.MainThreadScheduler.Schedule(1, (_, __) =>
                {
                    ScrollToElementAsync(timelineElement, animate);
                    return Disposable.Empty;
                });
                return;
            }

            // The semaphore starts with one slot, so each scroll waits for the one before it to
            // finish instead of running alongside it.
            _scrollingAnimationSemaphore.WaitAsync().ContinueWith(t =>
            {
                // The continuation of WaitAsync may run on a worker thread, so the view lookup and
                // the scroll are moved to the main thread.
                Dispatcher.BeginInvokeOnMainThread(() =>
                {
                    // We need the index of the selected element to get the VisualElement handling it
                    var elementIndex = TimelineElements.IndexOf(timelineElement);
                    // Relies on TimelineElements and TimelineContainer.Children sharing the same
                    // order, spacers included; an element that is missing or past the end of the
                    // children yields null.
                    var element = elementIndex >= 0 && elementIndex < TimelineContainer.Children.Count ? TimelineContainer.Children[elementIndex] : null;

                    if (element is null)
                    {
                        // The slot must be released on this early path too, or every later scroll
                        // would wait forever.
                        _scrollingAnimationSemaphore.Release();
                        return;
                    }

                    // The slot is released only when the scroll animation task completes, which
                    // keeps one animation at a time.
                    ScrollView
                        .ScrollToAsync(element, ScrollToPosition.Center, animated: animate)
                        .ContinueWith(x => _scrollingAnimationSemaphore.Release());
                });
            });
        }

        #endregion

        #region Fields

        /// <summary>
        /// Recreated on each duration change; it is started and stopped from the scroll handler and
        /// stopped again when it fires.
        /// </summary>
        private System.Timers.Timer _scrollingAutoSellectionTimer;

        /// <summary>
        /// The single slot is taken in ScrollToElementAsync and released either when no view is
        /// found or after the scroll has finished.
        /// </summary>
        private readonly SemaphoreSlim _scrollingAnimationSemaphore = new(1);

        #endregion
    }
}
