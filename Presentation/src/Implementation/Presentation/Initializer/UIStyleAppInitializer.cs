/*
 * Applies a concrete light or dark style to the app based on the style the user picked in the
 * style manager. Init watches ApplicationUIStyle and maps each choice to a stream of styles:
 * System follows the OS style stream, Light and Dark emit one fixed value, and any other value
 * emits NoPreference. Switch keeps only the stream for the latest choice, so values from an
 * earlier System stream stop arriving once the choice changes. NoPreference values are dropped,
 * and every other value is logged and handed to the application style service.
 */
using System;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.UI;
using Presentation.Contract.Initializer;
using Presentation.Contract.Manager;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class UIStyleAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly IUIStyleManager _styleManager;
        private readonly ISystemUIStyleService _systemUIStyleService;
        private readonly IApplicationUIStyleService _applicationUIStyleService;

        public UIStyleAppInitializer(
            ILogger logger,
            IUIStyleManager styleManager,
            ISystemUIStyleService systemUIStyleService,
            IApplicationUIStyleService applicationUIStyleService)
        {
            logger.AssertNotNull(nameof(logger));
            styleManager.AssertNotNull(nameof(styleManager));
            systemUIStyleService.AssertNotNull(nameof(systemUIStyleService));
            applicationUIStyleService.AssertNotNull(nameof(applicationUIStyleService));

            _logger = logger;
            _styleManager = styleManager;
            _systemUIStyleService = systemUIStyleService;
            _applicationUIStyleService = applicationUIStyleService;
        }

        public IDisposable Init()
        {
            // Disposing the returned subscription ends the whole pipeline, including any inner OS
            // style stream that Switch is currently following.
            return _styleManager
                .WhenAnyValue(m => m.ApplicationUIStyle)
                .Select(applicationUIStyle =>
                {
                    // For example, going from System to Dark makes Switch unsubscribe from the OS
                    // stream and receive a single Dark value from the new inner stream.
                    return applicationUIStyle switch
                    {
                        ApplicationUIStyle.System => _systemUIStyleService.SystemUIStyle.Do(style =>
                        {
                            // Logged only on the System branch, so OS changes show up in the log
                            // before being applied.
                            _logger.Info($"System UIStyle set to {style}");
                        }),
                        ApplicationUIStyle.Light => Observable.Return(UIStyle.Light),
                        ApplicationUIStyle.Dark => Observable.Return(UIStyle.Dark),
                        _ => Observable.Return(UIStyle.NoPreference),
                    };
                })
                .Switch()
                .Where(style => style != UIStyle.NoPreference)
                .Subscribe(style =>
                {
                    _logger.Info($"Setting application style: {style}");
                    // The returned task is not awaited in this subscriber.
                    _applicationUIStyleService.SetApplicationUIStyleAsync(style);
                });
        }
    }
}
