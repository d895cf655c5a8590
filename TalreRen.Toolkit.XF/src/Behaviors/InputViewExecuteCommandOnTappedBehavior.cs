/*
 * Turns an InputView into a tap target. While Command is set, a tap gesture recognizer runs it
 * with CommandParameter, and changing Command also sets IsReadOnly. Detaching removes the
 * recognizer and restores the IsReadOnly value recorded at attach.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
	/// <summary>
	/// Attached to an <see cref="InputView"/> or derived type such as <see cref="Editor"/> or <see cref="Entry"/>.
	/// When tapped while <see cref="InputView.IsReadOnly"/> is set to <see langword="true"/>, <see cref="Command"/> will be executed (if executable).
	/// </summary>
	public class InputViewExecuteCommandOnTappedBehavior : BaseBehavior<InputView>
	{
		public static readonly BindableProperty CommandProperty =
			BindableProperty.Create(
				nameof(Command),
				typeof(ICommand),
				typeof(InputViewExecuteCommandOnTappedBehavior));

		public static readonly BindableProperty CommandParameterProperty =
			BindableProperty.Create(
				nameof(CommandParameter),
				typeof(object),
				typeof(InputViewExecuteCommandOnTappedBehavior));

		/// <summary>
		/// Nullable so detach restores the value only after an attach has recorded it.
		/// </summary>
		bool? _originalIsReadOnly;
		/// <summary>
		/// At most one recognizer exists; it is created lazily and removed when Command becomes
		/// null.
		/// </summary>
		TapGestureRecognizer _tapGestureRecognizer;

		public ICommand Command
		{
			get => (ICommand)GetValue(CommandProperty);
			set => SetValue(CommandProperty, value);
		}

		public object CommandParameter
		{
			get => GetValue(CommandParameterProperty);
			set => SetValue(CommandParameterProperty, value);
		}

		protected override void OnAttachedTo(InputView view)
		{
			base.OnAttachedTo(view);
			_originalIsReadOnly = view.IsReadOnly;
			UpdateGestureRecognizer();
		}

		protected override void OnDetachingFrom(InputView view)
		{
			base.OnDetachingFrom(view);
			if (_tapGestureRecognizer != null)
			{
				View.GestureRecognizers.Remove(_tapGestureRecognizer);
				_tapGestureRecognizer = null;
			}

			if (_originalIsReadOnly.HasValue)
			{
				view.IsReadOnly = _originalIsReadOnly.Value;
			}
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
			if (!IsAttached)
			{
				return;
			}

			// Only Command changes matter here; CommandParameter is read at tap time.
			if (propertyName == CommandProperty.PropertyName)
			{
				UpdateGestureRecognizer();
				// A non-null Command makes the view read-only and a null Command makes it
				// editable, whatever the original value was.
				View.IsReadOnly = Command != null;
			}
		}

		private void UpdateGestureRecognizer()
		{
			if (Command == null)
			{
				if (_tapGestureRecognizer != null)
				{
					View.GestureRecognizers.Remove(_tapGestureRecognizer);
					_tapGestureRecognizer = null;
				}

				return;
			}

			// Swapping one non-null Command for another keeps the existing recognizer, because
			// OnViewTapped reads the current Command on each tap.
			if (_tapGestureRecognizer == null)
			{
				_tapGestureRecognizer = new TapGestureRecognizer
				{
					Command = new Command(OnViewTapped)
				};

				View.GestureRecognizers.Add(_tapGestureRecognizer);
			}
		}

		private void OnViewTapped()
		{
			// Re-checks the current Command, since it may have changed since the recognizer was
			// created.
			if (Command != null && Command.CanExecute(CommandParameter))
			{
				Command.Execute(CommandParameter);
			}
		}
	}
}
