/*
 * Keeps the XAML translation helper and the UI culture of the main thread in step with the culture
 * manager. Init subscribes to the manager's CurrentCulture through ReactiveUI and returns the
 * subscription, which the caller disposes to stop the updates. Each culture value, the current one
 * included, invalidates the Translator and then sets the thread's CurrentUICulture.
 */
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Initializer;
using Presentation.Contract.Manager;

using ReactiveUI;
using System;
using System.Reactive.Linq;
using System.Threading;

using TalreRen.Toolkit.XF.Resources.i18n;

namespace TalreRen.Forms.Implementation.Presentation.Initializer
{
    /// <summary>
    /// Trigger UI update when culture has changed
    /// </summary>
    public class UIUpdateOnCultureChangeAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;

        private readonly ICultureManager _cultureManager;

        public UIUpdateOnCultureChangeAppInitializer(ILogger logger, ICultureManager cultureManager)
        {
            logger.AssertNotNull(nameof(logger));
            cultureManager.AssertNotNull(nameof(cultureManager));

            _logger = logger;

            _cultureManager = cultureManager;
        }

        public IDisposable Init()
        {
            // WhenAnyValue also emits the value held at subscription, so the first update happens
            // as soon as Init runs, not only on a later change.
            return _cultureManager.WhenAnyValue(m => m.CurrentCulture)
            .ObserveOn(RxApp.MainThreadScheduler)
            .Subscribe(
                currentCulture =>
                {
                    // manually update the xaml binding translator
                    _logger.Debug("Invalidating Xamarin.Forms translator component");
                    Translator.Instance.Invalidate(currentCulture);

                    // update the Xamarin Forms CurrentThread culture
                    _logger.Debug("Updating CurrentThread culture info");
                    Thread.CurrentThread.CurrentUICulture = currentCulture;
                }
            );
        }
    }
}
