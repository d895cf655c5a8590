using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TalreRen.Toolkit.XF.Extensions.Views;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.UI.Views.Internals;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
	/// <summary>
	/// Attached to an <see cref="InputView"/> or derived type such as <see cref="Editor"/> or <see cref="Entry"/>, or to an <see cref="IInputViewContainer"/>.
	/// Once touched, it pushes <see cref="InputViewDropdownPopup"/>; when that has appeared, it replaces itself with <see cref="PlaceholderView"/> and moves onto the popup together with <see cref="DropdownView"/>.
	/// Once the popup starts disappearing, <see cref="PlaceholderView"/> is replaced with it again.
	/// </summary>
	public class InputViewDropdownPopupBehavior : BaseBehavior<View>
	{
		/// <summary>
		/// Backing <see cref="BindableProperty"/> for <see cref="InputViewDropdownPopup"/>.
		/// </summary>
		public static readonly BindableProperty InputViewDropdownPopupProperty =
			BindableProperty.Create(
				nameof(InputViewDropdownPopup),
				typeof(IInputViewDropdownPopup),
				typeof(InputViewDropdownPopupBehavior),
				defaultValue: default);

		/// <summary>
		/// Backing <see cref="BindableProperty"/> for <see cref="ViewToDetectTouchFrom"/>.
		/// </summary>
		public static readonly BindableProperty ViewToDetectTouchFromProperty =
			BindableProperty.Create(
				nameof(ViewToDetectTouchFrom),
				typeof(View),
				typeof(InputViewDropdownPopupBehavior),
				defaultValue: default);

		/// <summary>
		/// Backing <see cref="BindableProperty"/> for <see cref="PlaceholderView"/>.
		/// </summary>
		public static readonly BindableProperty PlaceholderViewProperty =
			BindableProperty.Create(
				nameof(PlaceholderView),
				typeof(View),
				typeof(InputViewDropdownPopupBehavior),
				defaultValue: default);

		/// <summary>
		/// Backing <see cref="BindableProperty"/> for <see cref="DropdownView"/>.
		/// </summary>
		public static readonly BindableProperty DropdownViewProperty =
			BindableProperty.Create(
				nameof(DropdownView),
				typeof(View),
				typeof(InputViewDropdownPopupBehavior),
				defaultValue: default);

		bool _isSubscribedToPopupEvents;

		/// <summary>
		/// <see cref="IInputViewDropdownPopup"/> retrieves optional <see cref="View"/>s via <see cref="IInputViewDropdownPopup.SetViews(View, View)"/>; <see cref="DropdownView"/> filling up a potentially configured <see cref="ContentView"/>.
		/// </summary>
		public IInputViewDropdownPopup InputViewDropdownPopup
		{
			get => (IInputViewDropdownPopup)GetValue(InputViewDropdownPopupProperty);
			set => SetValue(InputViewDropdownPopupProperty, value);
		}

		/// <summary>
		/// <see cref="View"/> which will replace <see cref="Behavior{T}.AssociatedObject"/>.
		/// </summary>
		public View PlaceholderView
		{
			get => (View)GetValue(PlaceholderViewProperty);
			set => SetValue(PlaceholderViewProperty, value);
		}

		/// <summary>
		/// <see cref="View"/> to add a <see cref="TouchEffect"/> attached command to.
		/// </summary>
		public View ViewToDetectTouchFrom
		{
			get => (View)GetValue(ViewToDetectTouchFromProperty);
			set => SetValue(ViewToDetectTouchFromProperty, value);
		}

		/// <summary>
		/// <see cref="View"/>; the dropdown content, passed to the popup together with <see cref="Behavior{T}.AssociatedObject"/> in <see cref="OnAppearingAnimationEnded(object, EventArgs)"/>.
		/// </summary>
		public View DropdownView
		{
			get => (View)GetValue(DropdownViewProperty);
			set => SetValue(DropdownViewProperty, value);
		}

		/// <summary>
		/// Throws when the attached view is neither an InputView nor an IInputViewContainer, so
		/// every caller of this property needs a valid target.
		/// </summary>
		InputView InputView => View switch
		{
			InputView inputView => inputView,
			IInputViewContainer container => container.InputView,
			_ => throw new Exception($"This behavior can only be attached to an {nameof(InputView)} or an {nameof(IInputViewContainer)}")
		};

		/// <summary>
		/// Touch is detected on ViewToDetectTouchFrom when it is set, otherwise on the input view
		/// itself.
		/// </summary>
		View TouchEffectView => ViewToDetectTouchFrom ?? InputView;

		/// <inheritdoc />
		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
		}

		/// <inheritdoc />
		protected override void OnAttachedTo(View bindable)
		{
			base.OnAttachedTo(bindable);

			TouchEffect.SetCommand(TouchEffectView, new Command(() => OnInputViewTouched(InputView)));
		}

		/// <inheritdoc />
		protected override void OnDetachingFrom(View bindable)
		{
			base.OnDetachingFrom(bindable);
			TouchEffect.SetCommand(TouchEffectView, null);

			if (_isSubscribedToPopupEvents && InputViewDropdownPopup is not null)
			{
				InputViewDropdownPopup.AppearingAnimationEnded -= OnAppearingAnimationEnded;
				InputViewDropdownPopup.DisappearingAnimationBegined -= OnDisappearingAnimationBegined;
			}
		}

		void OnInputViewTouched(InputView inputView)
		{
			var dropDownPopup = InputViewDropdownPopup;
			// The popup must be a PopupPage to be pushed; any other implementation throws on the
			// first touch.
			if (dropDownPopup is not PopupPage popupPage)
			{
				throw new Exception($"{nameof(InputViewDropdownPopup)} should inherit from {typeof(PopupPage)}");
			}

			var popupNavigation = PopupNavigation.Instance;
			// A second touch while a dropdown popup is on top of the stack does nothing, so popups
			// never stack.
			if (popupNavigation.PopupStack.LastOrDefault() is IInputViewDropdownPopup)
			{
				// already displaying dropdown popup
				return;
			}

			// The flag ensures the popup events get a single handler each, however many times the
			// view is touched.
			if (!_isSubscribedToPopupEvents)
			{
				dropDownPopup.AppearingAnimationEnded += OnAppearingAnimationEnded;
				dropDownPopup.DisappearingAnimationBegined += OnDisappearingAnimationBegined;
			}
			_isSubscribedToPopupEvents = true;

			inputView.Unfocus();   // otherwise the keyboard doesn't disappear
			popupNavigation.PushAsync(popupPage, true);
		}

		void OnAppearingAnimationEnded(object sender, EventArgs eventArgs)
		{
			var dropDownPopup = sender as IInputViewDropdownPopup;
			var placeholderView = PlaceholderView;

			// Appearing may end more than once; a placeholder that already has a parent means the
			// swap has already been done.
			if (placeholderView.Parent != null)
			{
				// Placeholder already replaced.
				return;
			}

			// Moving the view into the popup can change its inherited binding context, so it is
			// saved here and restored after the move.
			var bindingContext = View.BindingContext;
			View.ReplaceWith(placeholderView);
			dropDownPopup.SetViews(View, DropdownView);
			View.BindingContext = bindingContext;

			InputView.Focus();   // needs to happen after the insertion of the View onto the PopupPage. Otherwise, the soft-keyboard might not be shown.
		}

		void OnDisappearingAnimationBegined(object sender, EventArgs eventArgs)
		{
			var dropDownPopup = sender as IInputViewDropdownPopup;

			// The views leave the popup before the view is put back, because a view cannot have
			// two parents.
			dropDownPopup.SetViews(null, null);

			InputView.Unfocus();   // needs to happen before replacing. Otherwise, the soft-keyboard might still be shown.

			PlaceholderView.ReplaceWith(View);

			InputView.Unfocus();  // just to be sure we're not focussing on the associated InputView.
		}
	}
}
