/*
 * Subscribes to the culture manager's CurrentCulture and refreshes the app actions through
 * AppActionManager each time it changes. WhenAnyValue also emits the current value on subscribe,
 * so the actions are set once right away. Disposing the returned IDisposable stops further
 * refreshes.
 */
using System;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Initializer;
using Presentation.Contract.Manager;
using ReactiveUI;
using TalreRen.Forms.Droid.Manager;

namespace TalreRen.Forms.Droid.Implementation.Presentation.Initializer
{
    public class AppActionLocaleAppInitializer : IAppInitializer
    {
        private readonly ICultureManager _cultureManager ;
        private readonly ILogger _logger;

        public AppActionLocaleAppInitializer(ILogger logger, ICultureManager cultureManager)
        {
            logger.AssertNotNull(nameof(logger));
            cultureManager.AssertNotNull(nameof(cultureManager));

            _logger = logger;
            _cultureManager = cultureManager;
        }

        public IDisposable Init()
        {
            return _cultureManager
                .WhenAnyValue(m => m.CurrentCulture)
                .Subscribe((culture) =>
                {
                    _logger.Debug("Updating app actions...");
                    // The refresh is not awaited, and the emitted culture is not passed to it.
                    // ContinueWith logs a faulted task so its exception is observed rather than
                    // lost.
                    AppActionManager
                        .Instance
                        .SetActionsAsync()
                        .ContinueWith((t) =>
                        {
                            if (t.Exception != null)
                            {
                                _logger.Error(t.Exception);
                            }
                        });
                });
        }
    }
}
