using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
	/// <summary>
	/// Attached to a <see cref="InputView"/> or <see cref="IInputViewContainer"/>.
	/// Set's <see cref="ViewToFocusOn"/> to focus, when the soft-keyboard's return button is pressed.
	/// </summary>
	public class InputViewOnReturnFocusViewBehavior : BaseInputViewOnReturnBehavior
	{
		/// <summary>
		/// Backing <see cref="BindableProperty"/> for <see cref="ViewToFocusOn"/>.
		/// </summary>
		public static readonly BindableProperty ViewToFocusOnProperty =
			BindableProperty.Create(nameof(ViewToFocusOn), typeof(View), typeof(InputViewOnReturnFocusViewBehavior), defaultValue: default);

		/// <summary>
		/// <see cref="View"/> to set focus on.
		/// </summary>
		public View ViewToFocusOn
		{
			get => (View)GetValue(ViewToFocusOnProperty);
			set => SetValue(ViewToFocusOnProperty, value);
		}

		/// <inheritdoc />
		protected override void OnInputViewReturned()
		{
			// With no target set, pressing return does nothing.
			if (ViewToFocusOn == null)
			{
				return;
			}

			ViewToFocusOn.Focus();
		}
	}
}
