using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using TalreRen.Toolkit.XF.Extensions;
using System.Runtime.CompilerServices;

namespace TalreRen.Toolkit.XF.Behaviors
{
	/// <summary>
	/// When the attached element gains focus, scrolls the nearest ancestor ScrollView to it.
	/// </summary>
	public class ScrollParentScrollViewOnFocusedBehavior : BaseBehavior<VisualElement>
	{
		public static readonly BindableProperty ScrollToPositionProperty =
			BindableProperty.Create(nameof(ScrollToPosition), typeof(ScrollToPosition), typeof(ScrollParentScrollViewOnFocusedBehavior), defaultValue: ScrollToPosition.MakeVisible);

		public static readonly BindableProperty AnimatedProperty =
			BindableProperty.Create(nameof(Animated), typeof(bool), typeof(ScrollParentScrollViewOnFocusedBehavior), defaultValue: true);

		public ScrollToPosition ScrollToPosition
		{
			get => (ScrollToPosition)GetValue(ScrollToPositionProperty);
			set => SetValue(ScrollToPositionProperty, value);
		}

		public bool Animated
		{
			get => (bool)GetValue(AnimatedProperty);
			set => SetValue(AnimatedProperty, value);
		}

		/// <summary>
		/// Time to wait for the keyboard before scrolling: 30 ms on iOS and 200 ms on other
		/// platforms.
		/// </summary>
		TimeSpan KeyBoardApparitionDelay
		{
			get
			{
				if (Device.RuntimePlatform == Device.iOS)
				{
					return TimeSpan.FromMilliseconds(30);
				}

				return TimeSpan.FromMilliseconds(200);
			}
		}

		protected override void OnAttachedTo(VisualElement view)
		{
			base.OnAttachedTo(view);

			view.Focused += OnFocusChanged;
		}

		protected override void OnDetachingFrom(VisualElement view)
		{
			base.OnDetachingFrom(view);

			view.Focused -= OnFocusChanged;
		}

		void OnFocusChanged(object sender, global::Xamarin.Forms.FocusEventArgs e)
		{
			// Losing focus never causes a scroll.
			if (!e.IsFocused)
			{
				return;
			}

			var parentScrollview = View.FindParent<ScrollView>();

			if (parentScrollview is null)
			{
				return;
			}

			if (View is InputView)
			{
				// The keyboard apparition resizes the Scrollview viewport AFTER the entry.Focused event is fired
				// we have to wait a little bit before scrolling the parent scrollview otherwise the ScrollToAsync call is
				// messing with the focus.

				Task.Delay(KeyBoardApparitionDelay)
				.ContinueWith(t =>
				{
					// The delay happens in a background thread, we want to run our code on the UI thread.
					Device.BeginInvokeOnMainThread(() =>
					{
						parentScrollview.ScrollToAsync(View, ScrollToPosition, Animated);
					});
				});
			}
			else
			{
				// Elements that are not inputs do not bring up the keyboard, so they scroll right
				// away.
				parentScrollview.ScrollToAsync(View, ScrollToPosition, Animated);
			}
		}
	}
}
