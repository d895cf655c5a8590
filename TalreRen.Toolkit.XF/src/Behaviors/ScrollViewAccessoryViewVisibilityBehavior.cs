/*
 * Shows and hides a bound accessory view in response to scroll deltas reported by a
 * ScrollListenerEffect that it attaches to the host view. On each Scrolled event it picks Dx or Dy
 * according to each direction setting. A delta inside the showing range animates the view in;
 * otherwise one inside the hiding range animates it out; otherwise the optional auto-hide timer
 * restarts. The System.Timers timer fires off the UI thread, so its handler marshals
 * HideAccessoryView onto the main thread. Two flags and two named animations keep show and hide
 * from overlapping: starting one aborts the other and clears the other's flag.
 */
using System;
using System.Timers;
using Xamarin.Forms;

using TalreRen.Toolkit.XF.Effects;

namespace TalreRen.Toolkit.XF.Behaviors
{
	public class ScrollViewAccessoryViewVisibilityBehavior : BaseBehavior<View>
	{
		/// <summary>
		/// No default value; HideAccessoryView and ShowAccessoryView read AccessoryView.IsVisible
		/// directly, so this must be set before any scroll or timer event reaches them.
		/// </summary>
		public static readonly BindableProperty AccessoryViewProperty = BindableProperty.Create(
			propertyName: nameof(AccessoryView),
			returnType: typeof(View),
			declaringType: typeof(ScrollViewAccessoryViewVisibilityBehavior));

		public static readonly BindableProperty AutoHideAccessoryViewWhenNoInteractionProperty = BindableProperty.Create(
		   propertyName: nameof(AutoHideAccessoryViewWhenNoInteraction),
		   returnType: typeof(bool),
		   declaringType: typeof(ScrollViewAccessoryViewVisibilityBehavior),
		   defaultValue: default(bool));

		/// <summary>
		/// Becomes the timer Interval in milliseconds, so the 3 s default gives 3000.
		/// </summary>
		public static readonly BindableProperty AutoHideAccessoryTimeoutDurationProperty = BindableProperty.Create(
			propertyName: nameof(AutoHideAccessoryTimeoutDuration),
			returnType: typeof(TimeSpan),
			declaringType: typeof(ScrollViewAccessoryViewVisibilityBehavior),
			defaultValueCreator: _ => TimeSpan.FromSeconds(3));

		public static readonly BindableProperty HidingAnimationDurationProperty = BindableProperty.Create(
			propertyName: nameof(HidingAnimationDuration),
			returnType: typeof(TimeSpan),
			declaringType: typeof(ScrollViewAccessoryViewVisibilityBehavior),
			defaultValueCreator: _ => TimeSpan.FromMilliseconds(500));

		public static readonly BindableProperty HidingAnimationEasingProperty = BindableProperty.Create(
			propertyName: nameof(HidingAnimationEasing),
			returnType: typeof(Easing),
			declaringType: typeof(ScrollViewAccessoryViewVisibilityBehavior),
			defaultValueCreator: _ => Easing.SinOut);

		public static readonly BindableProperty HidingScrollingDirectionProperty = BindableProperty.Create(
			propertyName: nameof(HidingScrollingDirection),
			returnType: typeof(ScrollDirection),
			declaringType: typeof(ScrollViewAccessoryViewVisibilityBehavior),
			defaultValue: ScrollDirection.Vertical);

		/// <summary>
		/// The hiding range is open on both ends: with the defaults 5 and MaxValue, a delta of 5
		/// does nothing and 6 hides.
		/// </summary>
		public static readonly BindableProperty HidingMinDeltaThresholdProperty = BindableProperty.Create(
			propertyName: nameof(HidingMinDeltaThreshold),
			returnType: typeof(double),
			declaringType: typeof(ScrollViewAccessoryViewVisibilityBehavior),
			defaultValueCreator: _ => 5d);

		public static readonly BindableProperty HidingMaxDeltaThresholdProperty = BindableProperty.Create(
			propertyName: nameof(HidingMaxDeltaThreshold),
			returnType: typeof(double),
			declaringType: typeof(ScrollViewAccessoryViewVisibilityBehavior),
			defaultValueCreator: _ => double.MaxValue);

		public static readonly BindableProperty ShowingAnimationDurationProperty = BindableProperty.Create(
			propertyName: nameof(ShowingAnimationDuration),
			returnType: typeof(TimeSpan),
			declaringType: typeof(ScrollViewAccessoryViewVisibilityBehavior),
			defaultValueCreator: _ => TimeSpan.FromMilliseconds(200));

		public static readonly BindableProperty ShowingAnimationEasingProperty = BindableProperty.Create(
			propertyName: nameof(ShowingAnimationEasing),
			returnType: typeof(Easing),
			declaringType: typeof(ScrollViewAccessoryViewVisibilityBehavior),
			defaultValueCreator: _ => Easing.SinIn);

		public static readonly BindableProperty ShowingScrollingDirectionProperty = BindableProperty.Create(
			propertyName: nameof(ShowingScrollingDirection),
			returnType: typeof(ScrollDirection),
			declaringType: typeof(ScrollViewAccessoryViewVisibilityBehavior),
			defaultValue: ScrollDirection.Vertical);

		/// <summary>
		/// The showing range defaults to (MinValue, -5): a delta of -6 shows and -5 falls through.
		/// Showing is tested first, so if the two ranges overlap, showing wins.
		/// </summary>
		public static readonly BindableProperty ShowingMinDeltaThresholdProperty = BindableProperty.Create(
			propertyName: nameof(ShowingMinDeltaThreshold),
			returnType: typeof(double),
			declaringType: typeof(ScrollViewAccessoryViewVisibilityBehavior),
			defaultValueCreator: _ => double.MinValue);

		public static readonly BindableProperty ShowingMaxDeltaThresholdProperty = BindableProperty.Create(
			propertyName: nameof(ShowingMaxDeltaThreshold),
			returnType: typeof(double),
			declaringType: typeof(ScrollViewAccessoryViewVisibilityBehavior),
			defaultValueCreator: _ => -5d);

		/// <summary>
		/// Created on each attach, then unhooked, removed and set to null on detach.
		/// </summary>
		ScrollListenerEffect? _scrollListenerEffect;
		/// <summary>
		/// Set while the hide animation runs so repeated hide triggers do not restart it; cleared
		/// by its finished callback or when a show aborts it.
		/// </summary>
		bool _hideAnimationInProgress;
		const string _hideAnimationName = "hideAccessoryViewAnimation";
		/// <summary>
		/// Mirror of the hide flag for the show animation.
		/// </summary>
		bool _showAnimationInProgress;
		/// <summary>
		/// Null unless auto-hide is enabled; every use in the scroll and animation paths is
		/// null-conditional, so they work without it.
		/// </summary>
		Timer? _autoHideAccessoryViewTimer;
		const string _showAnimationName = "showAccessoryViewAnimation";

		public View AccessoryView
		{
			get => (View)GetValue(AccessoryViewProperty);
			set => SetValue(AccessoryViewProperty, value);
		}

		public bool AutoHideAccessoryViewWhenNoInteraction
		{
			get => (bool)GetValue(AutoHideAccessoryViewWhenNoInteractionProperty);
			set => SetValue(AutoHideAccessoryViewWhenNoInteractionProperty, value);
		}

		public TimeSpan AutoHideAccessoryTimeoutDuration
		{
			get => (TimeSpan)GetValue(AutoHideAccessoryTimeoutDurationProperty);
			set => SetValue(AutoHideAccessoryTimeoutDurationProperty, value);
		}

		public TimeSpan HidingAnimationDuration
		{
			get => (TimeSpan)GetValue(HidingAnimationDurationProperty);
			set => SetValue(HidingAnimationDurationProperty, value);
		}

		public Easing HidingAnimationEasing
		{
			get => (Easing)GetValue(HidingAnimationEasingProperty);
			set => SetValue(HidingAnimationEasingProperty, value);
		}

		public double HidingMinDeltaThreshold
		{
			get => (double)GetValue(HidingMinDeltaThresholdProperty);
			set => SetValue(HidingMinDeltaThresholdProperty, value);
		}

		public double HidingMaxDeltaThreshold
		{
			get => (double)GetValue(HidingMaxDeltaThresholdProperty);
			set => SetValue(HidingMaxDeltaThresholdProperty, value);
		}

		public ScrollDirection HidingScrollingDirection
		{
			get => (ScrollDirection)GetValue(HidingScrollingDirectionProperty);
			set => SetValue(HidingScrollingDirectionProperty, value);
		}

		public TimeSpan ShowingAnimationDuration
		{
			get => (TimeSpan)GetValue(ShowingAnimationDurationProperty);
			set => SetValue(ShowingAnimationDurationProperty, value);
		}

		public Easing ShowingAnimationEasing
		{
			get => (Easing)GetValue(ShowingAnimationEasingProperty);
			set => SetValue(ShowingAnimationEasingProperty, value);
		}

		public double ShowingMinDeltaThreshold
		{
			get => (double)GetValue(ShowingMinDeltaThresholdProperty);
			set => SetValue(ShowingMinDeltaThresholdProperty, value);
		}

		public double ShowingMaxDeltaThreshold
		{
			get => (double)GetValue(ShowingMaxDeltaThresholdProperty);
			set => SetValue(ShowingMaxDeltaThresholdProperty, value);
		}

		public ScrollDirection ShowingScrollingDirection
		{
			get => (ScrollDirection)GetValue(ShowingScrollingDirectionProperty);
			set => SetValue(ShowingScrollingDirectionProperty, value);
		}

		/// <summary>
		/// The effect is added before the timer is armed, so a behavior whose auto-hide property is
		/// already true starts counting on attach.
		/// </summary>
		protected override void OnAttachedTo(View scrollView)
		{
			base.OnAttachedTo(scrollView);

			_scrollListenerEffect = new ScrollListenerEffect();
			_scrollListenerEffect.Scrolled += OnScrollViewScrolled;
			scrollView.Effects.Add(_scrollListenerEffect);

			UpdateHideAccessoryViewWhenNoInteraction();
		}

		/// <summary>
		/// The timer is stopped and unhooked but kept. On a later attach,
		/// UpdateHideAccessoryViewWhenNoInteraction reuses it and re-subscribes exactly once.
		/// </summary>
		protected override void OnDetachingFrom(View scrollView)
		{
			base.OnDetachingFrom(scrollView);

			_scrollListenerEffect.Scrolled -= OnScrollViewScrolled;
			scrollView.Effects.Remove(_scrollListenerEffect);
			_scrollListenerEffect = null;

			if (_autoHideAccessoryViewTimer is not null)
			{
				_autoHideAccessoryViewTimer.Stop();
				_autoHideAccessoryViewTimer.Elapsed -= OnAutoHideAccessoryViewTimerElapsed;
			}
		}

		/// <summary>
		/// A change to the timeout rebuilds the timer and restarts it with the new interval.
		/// </summary>
		protected override void OnPropertyChanged(string? propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (propertyName == AutoHideAccessoryViewWhenNoInteractionProperty.PropertyName)
			{
				UpdateHideAccessoryViewWhenNoInteraction();
			}
			else if (propertyName == AutoHideAccessoryTimeoutDurationProperty.PropertyName)
			{
				UpdateHideAccessoryViewWhenNoInteraction();
			}
		}

		/// <summary>
		/// Removing the handler before adding it leaves exactly one subscription, however often
		/// this runs. Disabling stops, unhooks and drops the timer, so the null-conditional calls
		/// elsewhere become no-ops.
		/// </summary>
		void UpdateHideAccessoryViewWhenNoInteraction()
		{
			if (AutoHideAccessoryViewWhenNoInteraction)
			{
				if (_autoHideAccessoryViewTimer is null)
				{
					_autoHideAccessoryViewTimer = new Timer();
				}

				_autoHideAccessoryViewTimer.Elapsed -= OnAutoHideAccessoryViewTimerElapsed;
				_autoHideAccessoryViewTimer.Elapsed += OnAutoHideAccessoryViewTimerElapsed;

				// System.Timers.Timer rejects an Interval of zero or less, so the timeout must be
				// positive.
				_autoHideAccessoryViewTimer.Interval = AutoHideAccessoryTimeoutDuration.TotalMilliseconds;
				_autoHideAccessoryViewTimer.Start();
			}
			else
			{
				if (_autoHideAccessoryViewTimer is not null)
				{
					_autoHideAccessoryViewTimer.Stop();
					_autoHideAccessoryViewTimer.Elapsed -= OnAutoHideAccessoryViewTimerElapsed;
					_autoHideAccessoryViewTimer = null;
				}
			}
		}

		/// <summary>
		/// Elapsed is raised on a thread-pool thread, while the animation and view property changes
		/// run on the main thread.
		/// </summary>
		void OnAutoHideAccessoryViewTimerElapsed(object? sender, ElapsedEventArgs e) =>
			Device.BeginInvokeOnMainThread(HideAccessoryView);

		/// <summary>
		/// With both directions Vertical and the default thresholds, Dy = -10 shows, Dy = 10 hides
		/// and Dy = 2 only restarts the auto-hide countdown.
		/// </summary>
		void OnScrollViewScrolled(object? sender, Effects.ScrolledEventArgs e)
		{
			var showingDelta = ShowingScrollingDirection == ScrollDirection.Vertical
				? e.Dy
				: e.Dx;

			var hidingDelta = HidingScrollingDirection == ScrollDirection.Vertical
				? e.Dy
				: e.Dx;

			if (showingDelta > ShowingMinDeltaThreshold && showingDelta < ShowingMaxDeltaThreshold)
			{
				ShowAccessoryView();
			}
			else if (hidingDelta > HidingMinDeltaThreshold && hidingDelta < HidingMaxDeltaThreshold)
			{
				HideAccessoryView();
			}
			else
			{
				// Stop followed by Start resets the countdown to the full interval, so small
				// scrolls keep postponing auto-hide.
				_autoHideAccessoryViewTimer?.Stop();
				_autoHideAccessoryViewTimer?.Start();
			}
		}

		void HideAccessoryView()
		{
			// Stopped first so the timer cannot fire again while the view is hiding or hidden.
			_autoHideAccessoryViewTimer?.Stop();

			var control = AccessoryView;

			// Leaves a running hide alone and does nothing when the view is already hidden.
			if (_hideAnimationInProgress || control.IsVisible is false)
			{
				return;
			}

			// Cancels a show in progress and clears its flag, so a later show is not blocked.
			control.AbortAnimation(_showAnimationName);
			_showAnimationInProgress = false;
			_hideAnimationInProgress = true;

			// With the anchor at the top, ScaleY shrinking from 1 to 0 collapses the view toward
			// its top edge while it fades. Frames are 16 ms apart, and the duration is cast to
			// whole milliseconds.
			control.AnchorY = 0;
			control.Animate(_hideAnimationName,
							new Animation(p =>
							{
								control.ScaleY = p;
								control.Opacity = p;
							},
							1, 
							0,
							HidingAnimationEasing),
							16,
							(uint)HidingAnimationDuration.TotalMilliseconds,
							null,
							(progress, end) =>
							{
								// IsVisible is turned off only after the collapse, so layout
								// reclaims the space once the view is already invisible.
								control.IsVisible = false;
								_hideAnimationInProgress = false;
							});
		}

		void ShowAccessoryView()
		{
			// Stopped here; it is restarted only once the view is fully shown.
			_autoHideAccessoryViewTimer?.Stop();

			var control = AccessoryView;

			// An already visible, idle view only restarts the countdown from this scroll. During a
			// running show it returns without restarting, because the show's finished callback
			// does that.
			if (_showAnimationInProgress || control.IsVisible)
			{
				if (!_showAnimationInProgress)
					_autoHideAccessoryViewTimer?.Start();
				return;
			}

			control.AbortAnimation(_hideAnimationName);
			_hideAnimationInProgress = false;
			_showAnimationInProgress = true;

			// Reset to zero scale and opacity before IsVisible is set, so the view does not flash
			// at full size for a frame.
			control.AnchorY = 0;
			control.Opacity = 0;
			control.ScaleY = 0;

			control.IsVisible = true;
			control.Animate(_showAnimationName,
							new Animation(p =>
							{
								control.ScaleY = p;
								control.Opacity = p;
							},
							0,
							1,
							ShowingAnimationEasing),
							16,
							(uint)ShowingAnimationDuration.TotalMilliseconds,
							null,
							(progress, end) =>
							{
								// The countdown is restarted here, so the timeout is measured from
								// when the view is fully shown.
								_showAnimationInProgress = false;
								_autoHideAccessoryViewTimer?.Stop();
								_autoHideAccessoryViewTimer?.Start();
							});
		}
	}
}
