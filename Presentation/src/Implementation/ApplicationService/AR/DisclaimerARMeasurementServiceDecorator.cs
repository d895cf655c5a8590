/*
 * Wraps another AR measurement service so that each measurement is preceded by a disclaimer dialog
 * that cannot be dismissed, unless the user has asked not to be reminded. IsAvailable and
 * SupportedFeatures pass straight through to the inner service. The "do not remind" choice is
 * stored as bool text under one storage key and cached in a nullable field after it is first read
 * or written. From then on, the cache alone decides whether the dialog is shown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.AR;
using ApplicationService.Contract.Dialog;
using Common.Contract.Logger;
using Common.Contract.Storage;
using Common.Extension;
using Presentation.Resources.i18n;

namespace Presentation.Implementation.ApplicationService.AR
{
    /// <inheritdoc />
    public class DisclaimerARMeasurementServiceDecorator : IARMeasurementService
    {
        /// <summary>
        /// Storage key for the preference, whose value is written with bool.ToString(), so it holds
        /// "True" or "False".
        /// </summary>
        private const string _doNotRemindStorageKey = "DisclaimerARMeasurementService_DoNotRemind";

        private readonly ILogger _logger;
        private readonly IARMeasurementService _innerMeasurementService;
        private readonly IDialogService _dialogService;
        private readonly IStorageService<string, string> _storageService;

        /// <summary>
        /// Null until the preference is first read or saved. After that it answers every check, so
        /// storage is read at most once per instance.
        /// </summary>
        private bool? _doNotRemindCachedValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="DisclaimerARMeasurementServiceDecorator"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="measurementService">The measurement service.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="storageService">The storage service.</param>
        public DisclaimerARMeasurementServiceDecorator(
            ILogger logger,
            IARMeasurementService measurementService,
            IDialogService dialogService,
            IStorageService<string, string> storageService)
        {
            logger.AssertNotNull(nameof(logger));
            measurementService.AssertNotNull(nameof(measurementService));
            dialogService.AssertNotNull(nameof(dialogService));
            storageService.AssertNotNull(nameof(storageService));

            _logger = logger;
            _innerMeasurementService = measurementService;
            _dialogService = dialogService;
            _storageService = storageService;
        }

        /// <inheritdoc />
        public bool IsAvailable => _innerMeasurementService.IsAvailable;

        /// <inheritdoc />
        public IEnumerable<ARDetectionFeature> SupportedFeatures => _innerMeasurementService.SupportedFeatures;

        /// <inheritdoc />
        public async Task<IMeasurementResult> MeasureAsync(MeasurmentConfiguration configuration)
        {
            // Awaited first, so the inner measurement only starts after the dialog has been
            // answered or skipped.
            await ShowDisclaimerIfNeededAsync();

            return await _innerMeasurementService.MeasureAsync(configuration);
        }

        private async Task ShowDisclaimerIfNeededAsync()
        {
            var doNotRemind = await GetDoNotRemindUserSettingAsync();
            if (doNotRemind)
            {
                _logger.Debug("Do not show disclaimer as the user doesn't want to be reminded");
                return;
            }

            var dialogConfiguration = new DialogConfiguration.Builder
            {
                Title = Strings.ARMeasurementServiceDisclaimerDialogTitle,
                Message = Strings.ARMeasurementServiceDisclaimerDialogMessage,
                Buttons = new List<DialogButton>
                {
                    new DialogButton("ok")
                    {
                        Title = Strings.ButtonOkTitle,
                        Style = DialogButton.DialogButtonStyle.Normal
                    },
                    new DialogButton("ok_dont_remind")
                    {
                        Title = Strings.ARMeasurementServiceDisclaimerDialogDoNotRemindButtonTitle,
                        Style = DialogButton.DialogButtonStyle.Normal
                    }
                },
                IsDismissable = false,
                Type = DialogConfiguration.DialogType.RequireAcknowledgement
            };

            var dialogResult = await _dialogService.ShowAsync(dialogConfiguration.Build());
            // ButtonClicked is null-checked, so a result without a clicked button is handled like
            // a plain "ok". Nothing is persisted in either case, and the dialog appears again on
            // the next measurement.
            if (dialogResult.ButtonClicked?.Id == "ok_dont_remind")
            {
                _logger.Info("User do not want to be reminded anymore. Persisting this user settings");
                await SetDoNotRemindUserSettingAsync(true);
            }
        }

        private async Task<bool> GetDoNotRemindUserSettingAsync()
        {
            // Storage is only consulted when the cache is empty.
            if (!_doNotRemindCachedValue.HasValue)
            {
                var result = false;
                var containsValue = await _storageService.ContainsAsync(_doNotRemindStorageKey);
                if (containsValue)
                {
                    // containsValue is reused to mean "a parsable value exists". Stored "True" or
                    // "true" gives true, while text like "yes" fails to parse and falls back to
                    // false.
                    containsValue = bool.TryParse(
                        await _storageService.RestoreAsync(_doNotRemindStorageKey),
                        out result);
                }

                // On a missing or unparsable value the preference becomes false, and that false is
                // cached, so storage is not read again.
                _doNotRemindCachedValue = containsValue ? result : false;
            }

            return _doNotRemindCachedValue.GetValueOrDefault();
        }

        private async Task SetDoNotRemindUserSettingAsync(bool doNotRemind)
        {
            // The value is saved before the cache is updated, so if the save throws, the cache
            // keeps its previous state.
            await _storageService.SaveAsync(_doNotRemindStorageKey, doNotRemind.ToString());
            _doNotRemindCachedValue = doNotRemind;
        }
    }
}
