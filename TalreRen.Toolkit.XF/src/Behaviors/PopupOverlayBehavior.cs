/*
 * Shows and hides a popup page according to a bool or an IObservable<bool>. Each true pushes
 * Overlay onto the popup stack unless a page with the same Id is already there, and each false
 * removes it if present. Changing Overlay or ShowOverlay while attached subscribes again and
 * replaces the previous subscription held in the SerialDisposable. Detaching removes a still-open
 * overlay without animation.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using System.Reactive;

namespace TalreRen.Toolkit.XF.Behaviors
{
	public class PopupOverlayBehavior : BaseBehavior<VisualElement>
	{
		public static readonly BindableProperty OverlayProperty =
			BindableProperty.Create(nameof(Overlay), typeof(PopupPage), typeof(PopupOverlayBehavior));

		public static readonly BindableProperty ShowOverlayProperty =
			BindableProperty.Create(nameof(ShowOverlay), typeof(object), typeof(PopupOverlayBehavior));

		SerialDisposable _showOverlayDisposable;

		public PopupPage Overlay
		{
			get => (PopupPage)GetValue(OverlayProperty);
			set => SetValue(OverlayProperty, value);
		}

		/// <summary>
		/// Should be of type bool or IObservable&lt;bool&gt;
		/// </summary>
		public object ShowOverlay
		{
			get => GetValue(ShowOverlayProperty);
			set => SetValue(ShowOverlayProperty, value);
		}

		IPopupNavigation PopupNavigation => Rg.Plugins.Popup.Services.PopupNavigation.Instance;

		protected override void OnAttachedTo(VisualElement view)
		{
			base.OnAttachedTo(view);

			_showOverlayDisposable = new SerialDisposable().DisposeWith(Disposables);

			UpdateShowOverlay();
		}

		protected override void OnDetachingFrom(VisualElement view)
		{
			base.OnDetachingFrom(view);
			if (Overlay != null && PopupNavigation.PopupStack.Any(p => p.Id == Overlay.Id))
			{
				PopupNavigation.RemovePageAsync(Overlay, false);
			}
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (!IsAttached)
			{
				return;
			}

			if (propertyName == OverlayProperty.PropertyName ||
				propertyName == ShowOverlayProperty.PropertyName)
			{
				UpdateShowOverlay();
			}
		}

		void UpdateShowOverlay()
		{
			// A null ShowOverlay returns here and leaves any earlier subscription running.
			if (ShowOverlay is null)
			{
				return;
			}

			IObservable<bool> showOverlayObservable;

			switch (ShowOverlay)
			{
				case bool boolValue:
					// A plain bool becomes a one-value stream, so each new subscription, for
					// example after Overlay changes, applies it again to the current Overlay.
					showOverlayObservable = Observable.Return(boolValue);
					break;
				case IObservable<bool> observableValue:
					showOverlayObservable = observableValue;
					break;
				default:
					// Any other type throws from inside OnPropertyChanged or OnAttachedTo, so the
					// assignment or the attach that triggered it fails.
					throw new ArgumentException("Should be of type bool or IObservable<bool>", nameof(ShowOverlay));
			}

			// Values are moved to the main thread before popup navigation is touched, because a
			// bound observable may emit from any thread.
			_showOverlayDisposable.Disposable = showOverlayObservable
				.ObserveOn(RxApp.MainThreadScheduler)
				.Subscribe(show =>
			{
				if (Overlay is null)
				{
					return;
				}

				if (show)
				{
					// Comparing by Id stops a repeated true from pushing the same page twice.
					if (PopupNavigation.PopupStack.Any(p => p.Id == Overlay.Id))
					{
						return;
					}

					PopupNavigation.PushAsync(Overlay);
				}
				else
				{
					if (PopupNavigation.PopupStack.Any(p => p.Id == Overlay.Id))
					{
						PopupNavigation.RemovePageAsync(Overlay);
					}
				}
			});

		}
	}
}
