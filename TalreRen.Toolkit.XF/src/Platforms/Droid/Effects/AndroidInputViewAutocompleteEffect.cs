/*
 * Android half of the autocomplete effect. On attach it finds the shared
 * InputViewAutocompleteEffect among the element's effects and initializes it. In dropdown mode it
 * also subscribes to the effect's show/hide events and to a scroll listener on the activity's
 * decor view. Showing renders the Forms suggestion view to a native view, sizes it to the anchor's
 * width and adds it as window content just below the anchor; hiding removes it from its parent.
 * `_isAttached` gates show and update calls, so events that arrive after detach do nothing, and
 * detach undoes the subscriptions and hides the view.
 */
using System;
using System.Linq;
using Android.Views;
using Android.App;


using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xamarin.Essentials;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Platforms.Droid.Extensions;
using TalreRen.Toolkit.XF.Platforms.Droid.Helpers;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
	[Preserve(AllMembers = true)]
	public class AndroidInputViewAutocompleteEffect : PlatformEffect
	{
		public AndroidInputViewAutocompleteEffect()
		{
			// The lambda runs only on the first read of Value, so Effect and View.Context are read
			// then, not while the constructor runs.
			_lazySuggestionViewRenderer = new Lazy<global::Android.Views.View>(() => Effect.AutocompleteSuggestionView.View.ToNative(View.Context));
		}

		Lazy<global::Android.Views.View> _lazySuggestionViewRenderer;
		global::Android.Views.ViewTreeObserver.IOnScrollChangedListener _viewTreeObserverOnScrollChangedListener;
		bool _isAttached;

		global::Android.Views.View View => Control ?? Container;

		/// <summary>
		/// Cleared in OnDetached, so a later attach searches the element's effects again.
		/// </summary>
		InputViewAutocompleteEffect _cachedEffect;

		/// <summary>
		/// Null when no InputViewAutocompleteEffect is among the element's effects.
		/// </summary>
		InputViewAutocompleteEffect Effect
		{
			get
			{
				if (_cachedEffect is null)
				{
					_cachedEffect = Element.Effects.FirstOrDefault(e => e is InputViewAutocompleteEffect) as InputViewAutocompleteEffect;
				}

				return _cachedEffect;
			}
		}

		/// <summary>
		/// Before the view is first created and while detached, this returns null, so nothing
		/// forces the native conversion. Once created, the view is returned even after detach,
		/// which lets HideDropDown in OnDetached still remove it.
		/// </summary>
		global::Android.Views.View SuggestionViewRenderer
			=> _isAttached || _lazySuggestionViewRenderer.IsValueCreated ? _lazySuggestionViewRenderer.Value : null;

		/// <summary>
		/// Uses the native renderer of the effect's AnchorView when one is set, otherwise this
		/// control. A missing renderer yields null, which the positioning methods treat as "do
		/// nothing".
		/// </summary>
		global::Android.Views.View AnchorView
		{
			get
			{
				var effect = Effect;
				if (effect.AnchorView != null)
				{
					return Xamarin.Forms.Platform.Android.Platform.GetRenderer(effect.AnchorView) as global::Android.Views.View;
				}
				return View;
			}
		}

		protected override void OnAttached()
		{
			var effect = Effect;
			if (effect is null)
			{
				return;
			}

			effect.Init(Element);

			if (effect.ShowAutocompleteSuggestionViewAsDropdown)
			{
				// Fix for xamarin.forms positioning issue:
				var activity = View?.Context?.GetActivity();
				if (activity != null)
				{
					var treeObserver = activity.Window?.DecorView?.ViewTreeObserver;

					if (treeObserver != null)
					{
						_viewTreeObserverOnScrollChangedListener = new LambdaViewTreeObserverOnScrollChangedListener(() => UpdateSuggestionViewPositionIfNeeded());

						treeObserver.AddOnScrollChangedListener(_viewTreeObserverOnScrollChangedListener);
					}
				}

				effect.ShouldShowSuggestions += OnShouldShowSuggestions;
				effect.ShouldHideSuggestions += OnShouldHideSuggestions;
			}

			_isAttached = true;
		}

		protected override void OnDetached()
		{
			// Cleared first so scroll or show callbacks that fire during teardown are ignored.
			_isAttached = false;

			var effect = Effect;
			// The local copy is used for the rest of teardown, since the cache is now empty.
			_cachedEffect = null;
			if (effect is null)
			{
				return;
			}

			effect.DeInit(Element);

			// Non-dropdown mode never subscribed to the events or the scroll listener, so there is
			// nothing to undo.
			if (!effect.ShowAutocompleteSuggestionViewAsDropdown)
			{
				return;
			}

			effect.ShouldShowSuggestions -= OnShouldShowSuggestions;
			effect.ShouldHideSuggestions -= OnShouldHideSuggestions;

			// Fix for xamarin.forms positioning issue:
			var activity = View?.Context?.GetActivity();
			if (activity != null)
			{
				var treeObserver = activity.Window?.DecorView?.ViewTreeObserver;

				if (treeObserver != null && _viewTreeObserverOnScrollChangedListener != null)
				{
					treeObserver.RemoveOnScrollChangedListener(_viewTreeObserverOnScrollChangedListener);
				}
			}

			HideDropDown();
		}

		void OnShouldShowSuggestions(object sender, EventArgs e)
		{
			ShowDropDown();
		}

		void OnShouldHideSuggestions(object sender, EventArgs e)
		{
			HideDropDown();
		}


		private void ShowDropDown()
		{
			if (!_isAttached)
			{
				return;
			}

			var suggestionViewRenderer = SuggestionViewRenderer;
			// Adds only when the view has no parent, so repeated show events do not add it twice.
			if (suggestionViewRenderer?.Parent == null)
			{
				UpdateSuggestionViewSizeAndPosition(true);
			}
		}

		void HideDropDown()
		{
			var suggestionViewRenderer = SuggestionViewRenderer;
			if (suggestionViewRenderer?.Parent is ViewGroup parent)
			{
				parent.RemoveView(suggestionViewRenderer);
			}
		}

		/// <summary>
		/// When the view is already shown, it is removed and re-added at the recomputed rect. When
		/// it is not shown, it is added only if addSuggestionViewIfNotShown is true.
		/// </summary>
		void UpdateSuggestionViewSizeAndPosition(bool addSuggestionViewIfNotShown)
		{
			if (!_isAttached)
			{
				return;
			}

			var suggestionViewRenderer = SuggestionViewRenderer;
			if (suggestionViewRenderer is null)
			{
				return;
			}

			if (suggestionViewRenderer.Parent != null)
			{
				HideDropDown();
			}
			else if (!addSuggestionViewIfNotShown)
			{
				return;
			}

			var androidActivity = AnchorView?.Context?.GetActivity();
			if (androidActivity is null)
			{
				return;
			}

			var window = androidActivity.Window;

			var suggestionView  = Effect.AutocompleteSuggestionView.View;
			var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
			var density         = mainDisplayInfo.Density;

			var androidAnchorView = AnchorView;

			if (androidAnchorView is null)
				return;

			var suggestionViewRect = new global::Android.Graphics.Rect(0, 0, 0, 0);

			var anchorViewLocation = new int[2];
			androidAnchorView.GetLocationInWindow(anchorViewLocation);
			var decorView = window.DecorView;
			var decorViewRect = new global::Android.Graphics.Rect();
			decorView.GetWindowVisibleDisplayFrame(decorViewRect);

			// The top of the visible display frame is taken as the status bar height and
			// subtracted from the anchor's window location. For example, an anchor at y=300 px
			// with a measured height of 100 and a frame top of 60 gives Top = 340.
			var statusBarHeight = decorViewRect.Top;
			suggestionViewRect.Left = anchorViewLocation[0];
			suggestionViewRect.Top = anchorViewLocation[1] + androidAnchorView.MeasuredHeight - statusBarHeight;
			suggestionViewRect.Right = suggestionViewRect.Left + androidAnchorView.MeasuredWidth;

			// Bottom adds the requested height converted to pixels. For example, a request height
			// of 120 at density 2.5 gives 300 px, so Bottom = 340 + 300 = 640.
			var requestedSize = suggestionView.Measure(androidAnchorView.MeasuredWidth, window.Attributes.Height);
			suggestionViewRect.Bottom = suggestionViewRect.Top + (int)(requestedSize.Request.Height * density);

			var renderer = suggestionViewRenderer;
			// Forms layout takes device-independent units, so each pixel value is divided by
			// density.
			suggestionView.Layout(new Xamarin.Forms.Rectangle(suggestionViewRect.Left / density, suggestionViewRect.Top / density, suggestionViewRect.Width() / density,
			                                                  suggestionViewRect.Height() / density));
			// AddContentView places the native view over the activity content at the pixel size;
			// SetX/SetY then move it to the anchor's bottom-left.
			window.AddContentView(renderer, new ViewGroup.LayoutParams(suggestionViewRect.Width(), suggestionViewRect.Height()));
			renderer.SetX(suggestionViewRect.Left);
			renderer.SetY(suggestionViewRect.Top);
		}

		/// <summary>
		/// Runs on every scroll of the decor view. It only moves a view that is already shown,
		/// keeps its size, and writes X/Y only when they differ.
		/// </summary>
		void UpdateSuggestionViewPositionIfNeeded()
		{
			if (!_isAttached)
			{
				return;
			}

			var suggestionViewRenderer = SuggestionViewRenderer;
			if (suggestionViewRenderer?.Parent is null)
			{
				return;
			}

			var androidActivity = AnchorView?.Context?.GetActivity();
			if (androidActivity is null)
			{
				return;
			}

			var window = androidActivity.Window;

			var suggestionViewRect = new global::Android.Graphics.Rect(0, 0, 0, 0);

			var anchorView    = AnchorView;
			var anchorViewLocation = new int[2];
			anchorView.GetLocationInWindow(anchorViewLocation);
			var decorView = window.DecorView;

			var decorViewRect = new global::Android.Graphics.Rect();
			decorView.GetWindowVisibleDisplayFrame(decorViewRect);
			var statusBarHeight = decorViewRect.Top;
			suggestionViewRect.Left = anchorViewLocation[0];
			suggestionViewRect.Top = anchorViewLocation[1] + anchorView.MeasuredHeight - statusBarHeight;

			var view = suggestionViewRenderer;
			if (view.GetX() != suggestionViewRect.Left)
			{
				view.SetX(suggestionViewRect.Left);
			}

			if (view.GetY() != suggestionViewRect.Top)
			{
				view.SetY(suggestionViewRect.Top);
			}
		}
	}
}
