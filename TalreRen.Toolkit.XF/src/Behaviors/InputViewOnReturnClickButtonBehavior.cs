using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
	/// <summary>
	/// Attached to an <see cref="InputView"/> or <see cref="IInputViewContainer"/>.
	/// Clicks <see cref="ButtonToClickOn"/> when the soft-keyboard return button is clicked.
	/// </summary>
	public class InputViewOnReturnClickButtonBehavior : BaseInputViewOnReturnBehavior
	{
		/// <summary>
		/// Backing <see cref="BindableProperty"/> for <see cref="ButtonToClickOn"/>.
		/// </summary>
		public static readonly BindableProperty ButtonToClickOnProperty =
			BindableProperty.Create(
				nameof(ButtonToClickOn),
				typeof(Button),
				typeof(InputViewOnReturnClickButtonBehavior),
				defaultValue: default);

		/// <summary>
		/// <see cref="Button"/> to click on when the soft-keyboard return button is pressed.
		/// </summary>
		public Button ButtonToClickOn
		{
			get => (Button)GetValue(ButtonToClickOnProperty);
			set => SetValue(ButtonToClickOnProperty, value);
		}

		/// <inheritdoc />
		protected override void OnInputViewReturned()
		{
			// A disabled button, or one that is not an IButtonController, is never clicked.
			if (ButtonToClickOn is { IsEnabled: true } and IButtonController button)
			{
				// SendClicked raises Clicked and runs the button's command the same way a user tap
				// would.
				button.SendClicked();
			}
		}
	}
}
