/*
 * Base for behaviors that temporarily swap their View for another view. Subclasses push bools into
 * ShowReplacementViewObserver: true swaps in the lazily created replacement, sized to the
 * original's bounds, and false swaps the original back. The subject is wired up on attach and
 * rewired when ReplacementDelay changes, and each wiring owns a cleanup that restores the original
 * view.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI;
using TalreRen.Toolkit.XF.Extensions.Views;
using Xamarin.Forms;

using System.Runtime.CompilerServices;

namespace TalreRen.Toolkit.XF.Behaviors
{
	public abstract class ReplaceWithViewBehavior : BaseBehavior<View>
	{
		public static readonly BindableProperty ReplacementDelayProperty =
			BindableProperty.Create(nameof(ReplacementDelay), typeof(TimeSpan), typeof(ReplaceWithViewBehavior));

		SerialDisposable _observableDisposable;
		ISubject<bool> _showReplacementViewSubject;

		protected abstract Lazy<View> LazyReplacementView { get; }

		public TimeSpan ReplacementDelay
		{
			get => (TimeSpan)GetValue(ReplacementDelayProperty);
			set => SetValue(ReplacementDelayProperty, value);
		}

		/// <summary>
		/// Null until the behavior is attached.
		/// </summary>
		protected IObserver<bool> ShowReplacementViewObserver => _showReplacementViewSubject;

		protected override void OnAttachedTo(View view)
		{
			base.OnAttachedTo(view);

			_observableDisposable = new SerialDisposable().DisposeWith(Disposables);

			// We use a subject population because it can be observed multiple times.
			_showReplacementViewSubject = new BehaviorSubject<bool>(false);

			WireUpSubject();
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (!IsAttached)
			{
				return;
			}

			if (propertyName == ReplacementDelayProperty.PropertyName)
			{
				WireUpSubject();
			}
		}

		void WireUpSubject()
		{
			var compositeDisposable = new CompositeDisposable();
			// Replacing the SerialDisposable's content disposes the previous wiring, which
			// restores the original view; the BehaviorSubject then replays its latest value, so a
			// replacement that was shown is shown again under the new delay.
			_observableDisposable.Disposable = compositeDisposable;

			Disposable
				.Create(() =>
				{
					// Restore the view to its' original form
					if (LazyReplacementView.IsValueCreated)
					{
						LazyReplacementView.Value.ReplaceWith(View);
					}
				})
				.DisposeWith(compositeDisposable);

			var observableSequence = _showReplacementViewSubject
					.DistinctUntilChanged();

			// Throttle passes a value only after it has stayed unchanged for the delay. With 500
			// ms, a true followed by a false 200 ms later emits only the false, so a short
			// operation never shows the replacement. Throttle emits on a timer, which is why the
			// values are moved back to the main thread.
			if (ReplacementDelay != TimeSpan.Zero)
			{
				observableSequence = observableSequence.Throttle(ReplacementDelay)
					.ObserveOn(RxApp.MainThreadScheduler);
			}

			observableSequence.Subscribe(showReplacementView =>
			{
				if (!showReplacementView)
				{
					if (LazyReplacementView.IsValueCreated)
					{
						LazyReplacementView.Value.ReplaceWith(View);
					}
				}
				else
				{
					var replacementView = LazyReplacementView.Value;
					if (replacementView is VisualElement v)
					{
						// The replacement takes the original's current size as its requested size
						// and is then laid out in the same rectangle.
						v.HeightRequest = View.Bounds.Height;
						v.WidthRequest = View.Bounds.Width;
					}

					View.ReplaceWith(replacementView);
					replacementView?.Layout(View.Bounds);
				}
			})
			.DisposeWith(compositeDisposable);
		}
	}
}
