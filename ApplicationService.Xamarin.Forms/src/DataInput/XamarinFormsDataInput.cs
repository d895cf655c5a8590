/*
 * Collects user input by building a page from a factory, handing it a configuration, showing it,
 * and awaiting the page's own result task. Each capture asks both providers again, so it uses the
 * navigation and page they return at that moment. The page is shown as a popup if it is a
 * PopupPage, otherwise as a modal page. The number and text services only fix which configuration
 * and result types go through this flow.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using Common.Extension;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace ApplicationService.Xamarin.Forms.DataInput
{
	public abstract class BaseXamarinFormsInputService<TControl>
		where TControl : Page
	{
		private readonly Func<INavigation> _navigationProvider;
		private readonly Func<TControl> _controlProvider;

		public BaseXamarinFormsInputService(Func<INavigation> navigationProvider, Func<TControl> controlProvider)
		{
			navigationProvider.AssertNotNull(nameof(navigationProvider));
			controlProvider.AssertNotNull(nameof(controlProvider));

			_navigationProvider = navigationProvider;
			_controlProvider = controlProvider;
		}

		protected async Task<DataInputResult<TResult>> CaptureInputAsync<TConf, TResult>(TConf configuration, Action<TControl> controlInitializer = null)
		{
			var navigation = _navigationProvider.Invoke();
			var page = _controlProvider.Invoke();

			// The TControl constraint alone does not make the page an IInputControl for these
			// exact types, so it is checked at run time and fails before anything is shown.
			if (!(page is IInputControl<TConf, TResult> inputControl))
			{
				throw new Exception($"The provided control do not implement {typeof(IInputControl<TConf, TResult>).Name}");
			}

			// The configuration is applied before the optional initializer runs, so the
			// initializer sees a configured page and can override what SetConfiguration set.
			inputControl.SetConfiguration(configuration);

			controlInitializer?.Invoke(page);

			if (page is PopupPage popUp)
			{
				await PopupNavigation.Instance.PushAsync(popUp);
			}
			else
			{
				await navigation.PushModalAsync(page);
			}

			// The page's capture task is awaited only after the push completes, so the caller gets
			// a result only once the page has been shown.
			return await inputControl.CaptureInputAsync();
		}
	}

	public class XamarinFormsNumberInputService<TControl>: BaseXamarinFormsInputService<TControl>, INumberInputService
		where TControl : Page, INumberInputControl
	{
		public XamarinFormsNumberInputService(Func<INavigation> navigationProvider, Func<TControl> controlProvider) : base(navigationProvider, controlProvider)
		{
		}

		public Task<DataInputResult<INumberInputResult<decimal>>> InputDecimalAsync(DecimalInputConfiguration configuration)
		{
			// These type arguments must match the IInputControl interface the page implements, or
			// the check in CaptureInputAsync throws.
			return CaptureInputAsync<DecimalInputConfiguration, INumberInputResult<decimal>>(configuration);
		}

		public Task<DataInputResult<INumberInputResult<int>>> InputIntegerAsync(IntegerInputConfiguration configuration)
		{
			return CaptureInputAsync<IntegerInputConfiguration, INumberInputResult<int>>(configuration);
		}
	}

	public class XamarinFormsTextInputService<TControl> : BaseXamarinFormsInputService<TControl>, ITextInputService
		where TControl : Page, ITextInputControl
	{
		public XamarinFormsTextInputService(Func<INavigation> navigationProvider, Func<TControl> controlProvider) : base(navigationProvider, controlProvider)
		{
		}

		public Task<DataInputResult<ITextInputResult>> InputTextAsync(TextInputConfiguration configuration)
		{
			return CaptureInputAsync<TextInputConfiguration, ITextInputResult>(configuration);
		}
	}

	/// <summary>
	/// Contract a page implements so CaptureInputAsync can use it: SetConfiguration is called
	/// first, and CaptureInputAsync is awaited once the page is on screen.
	/// </summary>
	public interface IInputControl<TConfiguration, TInputResult>
	{
		void SetConfiguration(TConfiguration configuration);

		/// <returns>A task that completes when a result is getted or when a cancel or an error occurs</returns>
		Task<DataInputResult<TInputResult>> CaptureInputAsync();
	}
}
