/*
 * Swaps in a view built from ReplacementViewDataTemplate once the bound ReactiveCommand finishes
 * an execution without a thrown exception. The command's result stream, IsExecuting and
 * ThrownExceptions are combined, and a true goes into the base class's ShowReplacementViewObserver
 * when all three agree. Nothing here sends false, so once shown the replacement stays until the
 * base wiring is disposed or rewired.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using TalreRen.Toolkit.XF.Extensions.Views;
using Xamarin.Forms;
using System.Runtime.CompilerServices;

namespace TalreRen.Toolkit.XF.Behaviors
{
	public class ReplaceWithViewWhenReactiveCommandIsExecutedSuccessfully : ReplaceWithViewBehavior
	{
		public static readonly BindableProperty ReactiveCommandProperty =
			BindableProperty.Create(nameof(ReactiveCommand), typeof(IReactiveCommand), typeof(ReplaceWithViewWhenReactiveCommandIsExecutedSuccessfully));

		public static readonly BindableProperty ReplacementViewDataTemplateProperty =
			BindableProperty.Create(nameof(ReplacementViewDataTemplate), typeof(DataTemplate), typeof(ReplaceWithViewWhenReactiveCommandIsExecutedSuccessfully));

		SerialDisposable _observableDisposable;

		public IReactiveCommand ReactiveCommand
		{
			get => (IReactiveCommand)GetValue(ReactiveCommandProperty);
			set => SetValue(ReactiveCommandProperty, value);
		}

		public DataTemplate ReplacementViewDataTemplate
		{
			get => (DataTemplate)GetValue(ReplacementViewDataTemplateProperty);
			set => SetValue(ReplacementViewDataTemplateProperty, value);
		}

		protected override Lazy<View> LazyReplacementView =>
			new Lazy<View>(() => ReplacementViewDataTemplate.CreateContent() as View);

		protected override void OnAttachedTo(View view)
		{
			base.OnAttachedTo(view);

			_observableDisposable = new SerialDisposable().DisposeWith(Disposables);

			UpdateReactiveCommand();
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (!IsAttached)
			{
				return;
			}

			if (propertyName == ReactiveCommandProperty.PropertyName)
			{
				UpdateReactiveCommand();
			}
		}

		void UpdateReactiveCommand()
		{
			var compositeDisposable = new CompositeDisposable();
			// The previous subscription is dropped before the checks below, so setting
			// ReactiveCommand to null or to an unsupported command stops listening.
			_observableDisposable.Disposable = compositeDisposable;

			if (!IsAttached || ReactiveCommand is null)
			{
				return;
			}

			IObservable<bool> canBeExecuted = null;

			// Can't find useful covariant interfaces to match these cases
			if (ReactiveCommand is IObservable<object> asyncCommand1)
			{
				canBeExecuted = asyncCommand1.Select(_ => true);
			}
			else if (ReactiveCommand is IObservable<bool> asyncCommand2)
			{
				canBeExecuted = asyncCommand2.Select(_ => true);
			}
			else if (ReactiveCommand is IObservable<Unit> asyncCommand3)
			{
				canBeExecuted = asyncCommand3.Select(_ => true);
			}
			else
			{
				return;
			}

			var isExecuting = ReactiveCommand.IsExecuting;

			// There is no state in ReactiveCommand to indicate whether and exception has occured.
			// In order to know whether the replacement should occur, we are observing ThrownExceptions
			// via the isExecuting observable.

			// Each time isExecuting produces a value, listen to the ThrownExceptions observable
			var thrownExceptions = isExecuting
				.Select(e => (ReactiveCommand?.ThrownExceptions ?? Observable.Never<Exception>()).StartWith((Exception)null))
				.Switch();

			// A value passes when a result has been seen, the command is not executing, and no
			// exception has arrived since the last IsExecuting change. In a successful run, the
			// result arrives while executing is true and is blocked; then IsExecuting false resets
			// the exception slot to null, and true is emitted.
			canBeExecuted.CombineLatest(isExecuting, thrownExceptions)
				.Where(x => x.Item1 && !x.Item2 && x.Item3 == null)
				.Select(_ => true)
				.Subscribe(ShowReplacementViewObserver)
				.DisposeWith(compositeDisposable);
		}
	}
}
