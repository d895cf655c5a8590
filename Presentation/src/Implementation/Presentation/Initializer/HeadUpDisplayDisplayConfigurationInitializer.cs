/*
 * Keeps the head-up display's colours in step with the app's UI style. The selected application
 * style is mapped to a style stream: System follows the platform style service, Light and Dark map
 * to fixed values, and any other value maps to Unknown. Switch follows only the latest mapping,
 * Unknown styles are dropped, and each remaining style reconfigures the display.
 */
using ApplicationService.Contract.Message;
using ApplicationService.Contract.UI;
using Common.Extension;
using Presentation.Contract.Initializer;
using Presentation.Contract.Manager;
using ReactiveUI;
using System;
using System.Drawing;
using System.Reactive.Linq;

namespace Presentation.Implementation.Presentation.Initializer
{
	public class HeadUpDisplayDisplayConfigurationInitializer : IAppInitializer
	{
		private readonly IUIStyleManager _styleManager;
		private readonly ISystemUIStyleService _systemUIStyleService;
		private readonly IHeadUpDisplayMessageService _headUpDisplayMessageService;

		public HeadUpDisplayDisplayConfigurationInitializer(
			IUIStyleManager styleManager,
			ISystemUIStyleService systemUIStyleService,
			IHeadUpDisplayMessageService headUpDisplayMessageService)
		{
			styleManager.AssertNotNull(nameof(styleManager));
			systemUIStyleService.AssertNotNull(nameof(systemUIStyleService));
			headUpDisplayMessageService.AssertNotNull(nameof(headUpDisplayMessageService));

			_styleManager = styleManager;
			_systemUIStyleService = systemUIStyleService;
			_headUpDisplayMessageService = headUpDisplayMessageService;
		}

		public IDisposable Init()
		{
			// Platform style changes only reach the display while System is selected, because
			// Switch unsubscribes from the platform stream when another style is chosen.
			return _styleManager
				.WhenAnyValue(m => m.ApplicationUIStyle)
				.Select(applicationUIStyle =>
				{
					switch (applicationUIStyle)
					{
						case ApplicationUIStyle.System:
							return _systemUIStyleService.SystemUIStyle;
						case ApplicationUIStyle.Light:
							return Observable.Return(UIStyle.Light);
						case ApplicationUIStyle.Dark:
							return Observable.Return(UIStyle.Dark);
					}

					return Observable.Return(UIStyle.Unknown);
				})
				.Switch()
				.Where(style => style != UIStyle.Unknown)
				.Subscribe(style =>
				{
					// Colours are inverted against the style. Dark gives a white background with
					// black text and border, and Light gives a black background with white text
					// and border.
					var backgroundColor = style == UIStyle.Dark ? Color.White : Color.Black;
					var foregroundColor = style == UIStyle.Dark ? Color.Black : Color.White;

					_headUpDisplayMessageService.ConfigureDisplay(new HeadUpDisplayConfiguration.Builder
					{
						BackgroundColor = backgroundColor,
						BorderColor = foregroundColor,
						ForegroundColor = foregroundColor,
						Opacity = 0.8,
						HorizontalOptions = HeadUpDisplayConfiguration.PositionOptions.End,
						VerticalOptions = HeadUpDisplayConfiguration.PositionOptions.Start,
						TextSize = 10
					}.Build());
				});
		}
	}
}
