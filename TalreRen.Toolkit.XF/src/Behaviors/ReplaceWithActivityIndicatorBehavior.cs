/*
 * Replaces the attached view with a running ActivityIndicator while the ShowActivityIndicator
 * stream reports true. It does this by feeding that stream into the base class's
 * ShowReplacementViewObserver, and the base class handles the swap, the delay and the restore.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
	public class ReplaceWithActivityIndicatorBehavior : ReplaceWithViewBehavior
	{
		public static readonly BindableProperty ShowActivityIndicatorProperty =
			BindableProperty.Create(nameof(ShowActivityIndicator), typeof(IObservable<bool>), typeof(ReplaceWithActivityIndicatorBehavior));

		public static readonly BindableProperty ActivityIndicatorStyleProperty =
			BindableProperty.Create(nameof(ActivityIndicatorStyle), typeof(Style), typeof(ReplaceWithActivityIndicatorBehavior));

		SerialDisposable _observableDisposable;

		public ReplaceWithActivityIndicatorBehavior()
		{
			// The indicator is created at most once per behavior instance, on first show, so
			// ActivityIndicatorStyle is read at that moment and later style changes do not reach
			// an indicator that already exists.
			LazyReplacementView = new Lazy<View>(CreateActivityIndicator);
		}

		public IObservable<bool> ShowActivityIndicator
		{
			get => (IObservable<bool>)GetValue(ShowActivityIndicatorProperty);
			set => SetValue(ShowActivityIndicatorProperty, value);
		}

		public Style ActivityIndicatorStyle
		{
			get => (Style)GetValue(ActivityIndicatorStyleProperty);
			set => SetValue(ActivityIndicatorStyleProperty, value);
		}

		protected override Lazy<View> LazyReplacementView { get; }

		protected override void OnAttachedTo(View view)
		{
			// This must run before UpdateShowActivityIndicator, because the base attach creates
			// the subject behind ShowReplacementViewObserver.
			base.OnAttachedTo(view);

			_observableDisposable = new SerialDisposable().DisposeWith(Disposables);

			UpdateShowActivityIndicator();
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (!IsAttached)
			{
				return;
			}

			if (propertyName == ShowActivityIndicatorProperty.PropertyName)
			{
				UpdateShowActivityIndicator();
			}
		}

		void UpdateShowActivityIndicator()
		{
			if (!IsAttached || ShowActivityIndicator is null)
			{
				return;
			}

			// Assigning to the SerialDisposable ends the subscription to any stream bound earlier;
			// a null stream returns above and leaves that subscription in place.
			_observableDisposable.Disposable =
				ShowActivityIndicator.Subscribe(ShowReplacementViewObserver);
		}

		ActivityIndicator CreateActivityIndicator()
		{
			return new ActivityIndicator
			{
				Style = ActivityIndicatorStyle,
				IsEnabled = true,
				IsRunning = true
			};
		}
	}
}
