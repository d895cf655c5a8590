/*
 * Loads and saves the form viewer's control mode in project preference storage under one fixed
 * key. A BehaviorSubject shares the latest settings with all subscribers. Reads go through
 * GetControlSettings, which reloads from storage each time it is subscribed. Writes go through
 * TryChangeControlMode, which saves in the background and pushes the new settings only once the
 * save has finished.
 */
using System;
using Business.Contract.Model.Form;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project;
using Common.Contract.Logger;
using Common.Extension;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Presentation.Contract.Context;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace Presentation.ViewModel.FormViewer
{
    public class FormViewerDelegate : IFormViewerDelegate
    {
        private const string _formViewerSettingsPreferenceStorageKey = "FormViewerSettingsPreferenceStorageKey";

        private readonly BehaviorSubject<ControlSettings> _controlSettingsSubject;
        private readonly ILogger _logger;
        private readonly IProjectPreferenceStorageService _projectPreferenceStorageService;

        public FormViewerDelegate(ILogger logger, IProjectPreferenceStorageService projectPreferenceStorageService)
        {
            logger.AssertNotNull(nameof(logger));
            projectPreferenceStorageService.AssertNotNull(nameof(projectPreferenceStorageService));

            _logger = logger;
            _projectPreferenceStorageService = projectPreferenceStorageService;

            // Until storage has been read, the subject holds the type's default value, and a
            // subscriber to the subject would receive that first.
            _controlSettingsSubject = new BehaviorSubject<ControlSettings>(default);
        }

        /// <summary>
        /// Each subscription first reads storage and pushes the result into the shared subject,
        /// then subscribes to that subject. The caller therefore starts with the stored value, and
        /// any subscribers already attached receive the re-read value as well.
        /// </summary>
        public IObservable<ControlSettings> GetControlSettings(IForm form)
            => Observable.DeferAsync<ControlSettings>(async ct =>
            {
                await RestoreSettingsFromProjectPreferenceStorageAndEmitAsync();
                return _controlSettingsSubject;
            });

        public bool TryChangeControlMode(IForm form, FormViewerControlMode formViewerControlMode)
        {
            var controlSettings = new ControlSettings(formViewerControlMode);

            // The save runs without being awaited. Any exception goes only to the logger, and in
            // that case the subject keeps its previous settings.
            SaveSettingsFromProjectPreferenceStorageAndEmitAsync(controlSettings).ToObservable().Subscribe(
                _ => { },
                e => _logger.Error(e));

            // This returns true as soon as the save has started, before it is known whether the
            // save succeeded.
            return true;
        }

        #region Private methods

        private async Task RestoreSettingsFromProjectPreferenceStorageAndEmitAsync()
        {
            var settings = await RestoreSettingsFromProjectPreferenceStorageAsync();
            _controlSettingsSubject.OnNext(settings);
        }

        private async Task<ControlSettings> RestoreSettingsFromProjectPreferenceStorageAsync()
        {
            // When the key has never been saved, the mode falls back to ExternalEditor below.
            var pairingExist = await _projectPreferenceStorageService.ContainsAsync(_formViewerSettingsPreferenceStorageKey);

            if (pairingExist)
            {
                var json = await _projectPreferenceStorageService
                    .RestoreAsync(_formViewerSettingsPreferenceStorageKey);

                // The stored text looks like {"ControlMode":"ExternalEditor"}, because the enum is
                // written as its name and not as its number.
                var wrapper = JsonConvert.DeserializeObject<ControlSettingsJsonWrapper>(json);

                return wrapper.ToControlSettings();
            }

            return new ControlSettings(FormViewerControlMode.ExternalEditor);
        }


        private async Task SaveSettingsFromProjectPreferenceStorageAndEmitAsync(ControlSettings settings)
        {
            await SaveSettingsFromProjectPreferenceStorageAsync(settings);
            // Subscribers are notified only after the save has completed, so the value they see
            // matches what storage now holds.
            _controlSettingsSubject.OnNext(settings);
        }

        private Task SaveSettingsFromProjectPreferenceStorageAsync(ControlSettings settings)
        {
            var json = JsonConvert.SerializeObject(ControlSettingsJsonWrapper.From(settings));

            return _projectPreferenceStorageService.SaveAsync(
                    _formViewerSettingsPreferenceStorageKey,
                    json);
        }
        #endregion

        #region JSON interal model

        private class ControlSettingsJsonWrapper
        {
            /// <summary>
            /// The enum is stored by name under a fixed property name, so the stored text does not
            /// depend on the enum's numeric values.
            /// </summary>
            [JsonProperty("ControlMode")]
            [JsonConverter(typeof(StringEnumConverter))]
            public FormViewerControlMode ControlMode { get; set; }

            public ControlSettings ToControlSettings()
                => new ControlSettings(
                    ControlMode
                );

            public static ControlSettingsJsonWrapper From(ControlSettings controlSettings)
                => new ControlSettingsJsonWrapper
                {
                    ControlMode = controlSettings.ControlMode
                };
        }

        #endregion
    }

}
