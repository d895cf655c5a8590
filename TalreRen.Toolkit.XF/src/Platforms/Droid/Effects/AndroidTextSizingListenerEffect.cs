/*
 * Reports a TextView's natural text size to the shared effect's listener. On attach it turns
 * TextChanged into an Rx stream, emits once immediately, and on each emission measures a detached
 * copy of the view. The subscription lives in a CompositeDisposable that is disposed on detach.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using Android.Text;
using Android.Widget;

using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

using TalreRen.Toolkit.XF.Effects;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
	[Preserve(AllMembers = true)]
	public class AndroidTextSizingListenerEffect : PlatformEffect
	{
		CompositeDisposable _disposables;

		Android.Views.View View => Control ?? Container;

		/// <summary>
		/// Not cached; searched on each read. Null when no TextSizingListenerEffect is among the
		/// element's effects.
		/// </summary>
		TextSizingListenerEffect Effect => Element.Effects.FirstOrDefault(e => e is TextSizingListenerEffect) as TextSizingListenerEffect;

		protected override void OnAttached()
		{
			_disposables = new CompositeDisposable();

			var listener = Effect.TextSizingListener;

			if (View is TextView textView)
			{
				SetUpForTextView(listener, textView);
				return;
			}

			// Only TextView-based controls are accepted; other types throw after the disposable
			// set was created.
			throw new Exception("TextSizingListenerEffect cannot be attached to view type " + View.GetType().Name);
		}

		protected override void OnDetached()
		{
			_disposables.Dispose();
		}

		void SetUpForTextView(ITextSizingListener listener, TextView textView)
		{
			// Select drops the event args and StartWith emits once at subscribe time, so the
			// listener gets the initial size before any edit.
			Observable.FromEventPattern<EventHandler<TextChangedEventArgs>, TextChangedEventArgs>(h => textView.TextChanged += h, h => textView.TextChanged -= h)
			        .Select(_ => Unit.Default)
			        .StartWith(Unit.Default)
			        .Subscribe(_ => listener.OnTextSizeChanged(Element, MeasureTextSize(textView)))
			        .DisposeWith(_disposables);
		}

		/// <summary>
		/// Measures a fresh TextView with the same text, typeface and pixel text size, so the
		/// original view's layout is left alone. Unspecified specs let it take its natural size.
		/// Dividing by density converts to Forms units; for example, 300 px wide at density 3 gives
		/// 100.
		/// </summary>
		public Xamarin.Forms.Size MeasureTextSize(TextView originalTextView)
		{
			var textView = new TextView(originalTextView.Context)
			{
				Typeface = originalTextView.Typeface
			};
			textView.SetText(originalTextView.Text, TextView.BufferType.Normal);
			textView.SetTextSize(Android.Util.ComplexUnitType.Px, originalTextView.TextSize);

			int widthMeasureSpec  = Android.Views.View.MeasureSpec.MakeMeasureSpec(0, Android.Views.MeasureSpecMode.Unspecified);
			int heightMeasureSpec = Android.Views.View.MeasureSpec.MakeMeasureSpec(0, Android.Views.MeasureSpecMode.Unspecified);

			textView.Measure(widthMeasureSpec, heightMeasureSpec);

			var scale = textView.Context.Resources.DisplayMetrics.Density;
			return new Xamarin.Forms.Size(textView.MeasuredWidth / scale, textView.MeasuredHeight / scale);
		}
	}
}
