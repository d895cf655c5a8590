using System;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
	/// <inheritdoc cref="ReplaceWithViewBehavior" />
	public class GenericReplaceWithViewBehavior : ReplaceWithViewBehavior
	{
		/// <summary>
		/// Backing BindableProperty for <see cref="ShowReplacementView"/>.
		/// </summary>
		public static readonly BindableProperty ShowReplacementViewProperty =
			BindableProperty.Create(
				nameof(ShowReplacementView),
				typeof(IObservable<bool>),
				typeof(GenericReplaceWithViewBehavior));

		/// <summary>
		/// Backing BindableProperty for <see cref="ReplacementViewDataTemplate"/>.
		/// </summary>
		public static readonly BindableProperty ReplacementViewDataTemplateProperty =
			BindableProperty.Create(
				nameof(ReplacementViewDataTemplate),
				typeof(DataTemplate),
				typeof(GenericReplaceWithViewBehavior));

		private SerialDisposable _observableDisposable;

		/// <summary>
		/// Receives <see cref="bool"/>s which determine whether this <see cref="Behavior{V}.AssociatedObject"/> is replaced with the lazy initialised <see cref="View"/> or not.
		/// </summary>
		public IObservable<bool> ShowReplacementView
		{
			get => (IObservable<bool>)GetValue(ShowReplacementViewProperty);
			set => SetValue(ShowReplacementViewProperty, value);
		}

		/// <summary>
		/// <see cref="DataTemplate"/> which can be provided to create <see cref="DataTemplate.CreateContent"/> for <see cref="ReplaceWithViewBehavior.LazyReplacementView"/>.
		/// </summary>
		public DataTemplate ReplacementViewDataTemplate
		{
			get => (DataTemplate)GetValue(ReplacementViewDataTemplateProperty);
			set => SetValue(ReplacementViewDataTemplateProperty, value);
		}

		/// <inheritdoc />
		protected override Lazy<View> LazyReplacementView => new Lazy<View>(() => ReplacementViewDataTemplate.CreateContent() as View);

		/// <inheritdoc />
		protected override void OnAttachedTo(View view)
		{
			base.OnAttachedTo(view);
			// Tied to Disposables, so the current subscription ends with the behavior; assigning a
			// new inner disposable disposes the previous one.
			_observableDisposable = new SerialDisposable().DisposeWith(Disposables);
			UpdateShowReplacementView();
		}

		/// <inheritdoc />
		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
			// Property changes that arrive before attachment are skipped; OnAttachedTo subscribes
			// once attached.
			if (!IsAttached)
			{
				return;
			}

			if (propertyName == ShowReplacementViewProperty.PropertyName)
			{
				UpdateShowReplacementView();
			}
		}

		/// <summary>
		/// Each new observable replaces the earlier subscription, so only the latest source drives
		/// the replacement. A null source returns early and leaves the earlier subscription in
		/// place.
		/// </summary>
		private void UpdateShowReplacementView()
		{
			if (!IsAttached || ShowReplacementView == null)
			{
				return;
			}

			_observableDisposable.Disposable = ShowReplacementView.Subscribe(ShowReplacementViewObserver);
		}
	}
}
