using ApplicationService.Contract.DataInput;

namespace ApplicationService.Xamarin.Forms.DataInput
{
	/// <summary>
	/// A page that captures a decimal or an integer.
	/// </summary>
	public interface INumberInputControl : IInputControl<DecimalInputConfiguration, INumberInputResult<decimal>>,
		IInputControl<IntegerInputConfiguration, INumberInputResult<int>>
	{
	}

	/// <summary>
	/// A page that captures a text.
	/// </summary>
	public interface ITextInputControl : IInputControl<TextInputConfiguration, ITextInputResult>
	{
	}
}
