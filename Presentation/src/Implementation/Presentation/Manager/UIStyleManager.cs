/*
 * Holds the application UI style, with Light as the default, and stores it as text under a fixed
 * storage key. The constructor sets the default, then subscribes to changes so that each later
 * value is saved, then restores a stored value on a thread-pool task. A restored value goes
 * through the same subscription, so it is saved again. It may arrive after the constructor returns
 * and off the main thread.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Contract.Storage;
using Common.Extension;
using Common.Reactive;
using Presentation.Contract.Manager;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.Implementation.Presentation.Manager
{
    public class UIStyleManager : DisposableReactiveObject, IUIStyleManager
    {
        private const string _applicationUIStyleStorageKey = "ApplicationUIStyleStorageKey";
        private readonly ILogger _logger;
        private readonly IStorageService<string, string> _storage;

        [Reactive]
        public ApplicationUIStyle ApplicationUIStyle { get; set; }

        public UIStyleManager(ILogger logger, IStorageService<string, string> storage)
        {
            logger.AssertNotNull(nameof(logger));
            storage.AssertNotNull(nameof(storage));

            _logger = logger;
            _storage = storage;

            // Set before subscribing: WhenAnyValue emits the current value at once, and Skip(1)
            // drops it, so the default alone is never written to storage.
            ApplicationUIStyle = ApplicationUIStyle.Light;
            this.WhenAnyValue(x => x.ApplicationUIStyle)
                .Skip(1)
                .Subscribe(style =>
                {
                    _logger.Info($"Persisting style value: {style}");
                    // The save is not awaited, so its outcome is not seen here.
                    _storage.SaveAsync(_applicationUIStyleStorageKey, Convert(style));
                })
                .DisposeWith(Disposables);
            Task.Run(async () =>
            {
                if (await _storage.ContainsAsync(_applicationUIStyleStorageKey))
                {
                    var uiStyle = Convert(await _storage.RestoreAsync(_applicationUIStyleStorageKey));
                    // Text the reverse Convert does not recognise gives null, and the current
                    // style is kept.
                    if (uiStyle != null)
                    {
                        _logger.Info($"Restoring persisted style value: {uiStyle}");
                        ApplicationUIStyle = uiStyle.Value;
                    }
                }
            });
        }

        /// <summary>
        /// Any enum value outside the three cases gives "Unknown". The reverse Convert maps that
        /// back to null, so it is never restored.
        /// </summary>
        private static string Convert(ApplicationUIStyle applicationUIStyle)
        {
            switch (applicationUIStyle)
            {
                case ApplicationUIStyle.Dark:
                    return "Dark";
                case ApplicationUIStyle.Light:
                    return "Light";
                case ApplicationUIStyle.System:
                    return "System";
            }

            return "Unknown";
        }

        /// <summary>
        /// Matching is exact and case-sensitive: "light" gives null.
        /// </summary>
        private static ApplicationUIStyle? Convert(string applicationUIStyle)
        {
            switch (applicationUIStyle)
            {
                case "Light":
                    return ApplicationUIStyle.Light;
                case "Dark":
                    return ApplicationUIStyle.Dark;
                case "System":
                    return ApplicationUIStyle.System;
                default:
                    return null;
            }
        }
    }
}
