/*
 * Scrolls a CarouselView forward one item every Period while attached, wrapping from the last item
 * to the first. Each CurrentItemChanged, including a manual swipe, restarts the interval, so a
 * full period passes after any change before the next auto scroll. The subscription sits in a
 * SerialDisposable registered with the behavior's Disposables; a Period change replaces it, and a
 * zero or negative Period stops cycling.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using ReactiveUI;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    /// <summary>
    /// A behavior for auto cycling the visible page in the  <see cref="CarouselView"/>.
    /// </summary>
    public class CarouselViewAutoCyclingBehavior : BaseBehavior<Xamarin.Forms.CarouselView>
    {
        /// <summary>
        /// Defines the <see cref="Period"/> bindable property.
        /// </summary>
        public static readonly BindableProperty PeriodProperty =
            BindableProperty.Create(nameof(Period), typeof(TimeSpan), typeof(CarouselViewAutoCyclingBehavior));

        /// <summary>
        /// Holds the live timer subscription; assigning a new Disposable disposes the previous one.
        /// </summary>
        private SerialDisposable _timerSerialDisposable;

        /// <summary>
        /// Gets or sets the auto cycle period to switch the view.
        /// </summary>
        public TimeSpan Period
        {
            get => (TimeSpan)GetValue(PeriodProperty);
            set => SetValue(PeriodProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttachedTo(Xamarin.Forms.CarouselView view)
        {
            base.OnAttachedTo(view);

            // Created only at attach and tied to Disposables, so the timer is torn down with the
            // behavior.
            _timerSerialDisposable = new SerialDisposable().DisposeWith(Disposables);

            UpdatePeriod();
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Before attach the serial disposable does not exist yet; a Period set earlier is
            // applied by UpdatePeriod in OnAttachedTo.
            if (!IsAttached)
            {
                return;
            }

            if (propertyName == PeriodProperty.PropertyName)
            {
                UpdatePeriod();
            }
        }

        private void UpdatePeriod()
        {
            // A period of zero or less leaves the carousel without auto cycling.
            if (Period <= TimeSpan.Zero)
            {
                _timerSerialDisposable.Disposable = Disposable.Empty;
                return;
            }
            // StartWith begins the first interval right away, and Switch drops the running
            // interval whenever the current item changes.
            _timerSerialDisposable.Disposable = Observable
                .FromEventPattern<EventHandler<CurrentItemChangedEventArgs>, CurrentItemChangedEventArgs>(h => View.CurrentItemChanged += h, h => View.CurrentItemChanged -= h)
                .Select(_ => Unit.Default)
                .StartWith(Unit.Default)
                .Select(_ => Observable.Interval(Period))
                .Switch()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(_ =>
                {
                    // Ticks are moved to the main thread before this runs, since ScrollTo works on
                    // the view.
                    var view = View;
                    // Items are read again on each tick, so source changes count; a null source
                    // counts as empty and no scroll happens.
                    var dataItems = view.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>();
                    if (!dataItems.Any())
                    {
                        return;
                    }

                    // With 3 items at Position 2, (2 + 1) % 3 = 0 scrolls back to the first item.
                    view.ScrollTo((view.Position + 1) % dataItems.Count(), animate: true);
                });
        }
    }
}
