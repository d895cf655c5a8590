/*
 * Backs the general settings screen. On first activation it loads the stored settings once and
 * copies them into bindable properties; Save writes those properties back as a new settings
 * object, shows a success toast and pops the navigation stack. The company URL is edited by a
 * child view model whose validity gates Save. The synchronization mode is only shown as formatted
 * text, so Save carries the loaded synchronization options over unchanged. A chosen drawing
 * quality preset rewrites the target size, and a loaded target size is mapped back to a preset,
 * keeping the two in step.
 */
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ApplicationService.Contract.Navigation;
using ApplicationService.Contract.Message;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Service.Settings;
using Presentation.Contract.Provider;
using ReactiveUI;
using Presentation.Contract.Formatter;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.ViewModel.Company;
using Presentation.ViewModel.Settings.DisplaySettings;
using System.Reactive.Threading.Tasks;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;
using Business.Contract.Service.Project.Synchronization;
using Presentation.Contract.Service.Media.NFC;
using Presentation.Resources.i18n;

namespace Presentation.ViewModel.Settings
{
    public class SettingsViewModel : ActivableBaseViewModel
    {
        private readonly ReactiveCommand<Unit, Unit> _saveCommand;
        private readonly ReactiveCommand<Unit, Unit> _closeCommand;

        private readonly INavigationService _navigationService;
        private readonly IToastMessageService _toastMessageService;
        private readonly IToastMessageConfigurationFactory _toastMessageConfigurationFactory;
        private readonly ISettingsService _settingsService;
        private readonly IConstantProvider _constantProvider;
        private readonly IFormatter<ProjectSynchronizationMode> _projectSynchronizationModeFormatter;

        /// <summary>
        /// Created once from the injected factory; its validity observable is Save's canExecute and
        /// its URL is read when saving.
        /// </summary>
        public CompanyUrlViewModel CompanyUrlViewModel { get; }
        [Reactive] public bool SavePhotoToAlbum { get; set; }
        [Reactive] public bool SaveVideoToAlbum { get; set; }
        [Reactive] public bool UseInAppCameraService { get; set; }
        [Reactive] public bool ItemDetailAutoLoadPlanViewerControl { get; set; }

        /// <summary>
        /// Display text from the formatter, never parsed back; it stays unset when the loaded
        /// settings carry no synchronization options.
        /// </summary>
        [Reactive] public string ProjectSynchronizationMode { get; set; }

        [Reactive] public bool UseDrawingImageDownsampling { get; set; }
        [Reactive] public DrawingImageQualityPreset DrawingImageQualityPreset { get; set; }
        [Reactive] public uint DrawingDownsampleImageTargetSize { get; set; }
        /// <summary>
        /// Both bounds are read once from the constant provider for the view; this class does not
        /// itself apply them to DrawingDownsampleImageTargetSize.
        /// </summary>
        public uint MinDrawingDownsampleImageTargetSize { get; }
        public uint MaxDrawingDownsampleImageTargetSize { get; }

        /// <summary>
        /// Copied from the loaded settings, not editable here and not written back on Save.
        /// </summary>
        [Reactive] public bool IsNFCSupported { get; private set; }

        [Reactive] public Encoding NFCRawTagPayloadSerializationEncoding { get; set; }

        /// <summary>
        /// Null until the first load completes. It is also the flag that stops WhenActivated from
        /// reloading, so later activations keep whatever the user has edited.
        /// </summary>
        private Contract.Service.Settings.Settings? _settings;
        public ReactiveCommand<Unit, Unit> CloseCommand => _closeCommand;
        public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;

        public SettingsViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IToastMessageService toastMessageService,
            IToastMessageConfigurationFactory toastMessageConfigurationFactory,
            ISettingsService settingsService,
            IConstantProvider constantProvider,
            Func<CompanyUrlViewModel> companyUrlViewModelViewModelFactory,
            IFormatter<ProjectSynchronizationMode> projectSynchronizationModeFormatter
        ) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            toastMessageService.AssertNotNull(nameof(toastMessageService));
            toastMessageConfigurationFactory.AssertNotNull(nameof(toastMessageConfigurationFactory));
            settingsService.AssertNotNull(nameof(settingsService));
            constantProvider.AssertNotNull(nameof(constantProvider));
            companyUrlViewModelViewModelFactory.AssertNotNull(nameof(companyUrlViewModelViewModelFactory));
            projectSynchronizationModeFormatter.AssertNotNull(nameof(projectSynchronizationModeFormatter));

            _navigationService = navigationService;
            _toastMessageService = toastMessageService;
            _toastMessageConfigurationFactory = toastMessageConfigurationFactory;
            _settingsService = settingsService;
            _constantProvider = constantProvider;
            _projectSynchronizationModeFormatter = projectSynchronizationModeFormatter;

            CompanyUrlViewModel = companyUrlViewModelViewModelFactory.Invoke();

            MaxDrawingDownsampleImageTargetSize = _constantProvider.MaxDrawingDownsampleImageTargetSize;
            MinDrawingDownsampleImageTargetSize = _constantProvider.MinDrawingDownsampleImageTargetSize;

            // Leaves the screen without writing anything to the settings service.
            _closeCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");
                return _navigationService.PopNavigationStackAsync(false);
            });

            // Computed once so the same observable drives canExecute for every Save; while it
            // reports false, Save cannot run.
            var companyUrlValid = CompanyUrlViewModel.IsValid();

            _saveCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Save");

                // The synchronization options are copied from the loaded settings because this
                // screen only shows the mode as formatted text and cannot edit it; if Save runs
                // before the load completes, the stored settings are read now instead.
                var loadedSettings = _settings ?? await _settingsService.GetSettingsAsync();
                // Builds a fresh object from the current property values rather than changing
                // _settings, so any Settings member not assigned here, IsNFCSupported among them,
                // keeps whatever value a new Settings starts with.
                await _settingsService!.SaveAsync(new Contract.Service.Settings.Settings
                {
                    CompanyURL = CompanyUrlViewModel.GetCompanyApiUrl(),
                    UseInAppCameraService = UseInAppCameraService,
                    SavePhotoToAlbum = SavePhotoToAlbum,
                    SaveVideoToAlbum = SaveVideoToAlbum,
                    ProjectSynchronizationOptions = loadedSettings.ProjectSynchronizationOptions,
                    ItemDetailAutoLoadPlanViewerControl = ItemDetailAutoLoadPlanViewerControl,
                    DownsampleDrawingImage = UseDrawingImageDownsampling,
                    DrawingDownsampleImageTargetSize = DrawingDownsampleImageTargetSize,
                    NFCRawTagPayloadSerializationEncoding = NFCRawTagPayloadSerializationEncoding
                });

                // The toast and navigation run only after SaveAsync completes; if it throws,
                // neither runs.
                _toastMessageService.Show(_toastMessageConfigurationFactory.CreateSuccessToastMessage(Strings.SettingsSavedToastMessage));

                await _navigationService.PopNavigationStackAsync(false);
            }, canExecute: companyUrlValid);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // Base activation first, then the one-time load and the preset subscription, both tied
            // to this activation's disposables.
            base.WhenActivated(disposables);

            // Loads only while nothing has been loaded. The subscription is disposed on
            // deactivation, so a load still pending then has its result ignored and is retried on
            // the next activation because _settings is still null.
            if (_settings == null)
            {
                _settingsService.GetSettingsAsync()
                    .ToObservable()
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .Subscribe(settings =>
                    {
                        _settings = settings;

                        CompanyUrlViewModel.SetCompanyApiUrl(settings.CompanyURL);
                        SavePhotoToAlbum = settings.SavePhotoToAlbum;
                        SaveVideoToAlbum = settings.SaveVideoToAlbum;
                        UseInAppCameraService = settings.UseInAppCameraService;
                        ItemDetailAutoLoadPlanViewerControl = settings.ItemDetailAutoLoadPlanViewerControl;

                        // Without synchronization options the mode text keeps its previous value.
                        if (settings.ProjectSynchronizationOptions.HasValue)
                        {
                            ProjectSynchronizationMode = _projectSynchronizationModeFormatter.Format(
                                settings.ProjectSynchronizationOptions.Value.SynchronizationMode
                            );
                        }

                        UseDrawingImageDownsampling = settings.DownsampleDrawingImage;
                        DrawingDownsampleImageTargetSize = settings.DrawingDownsampleImageTargetSize;

                        // Maps the stored size back to a preset by exact match, tried in Low,
                        // Medium, High order: a stored size equal to the medium constant selects
                        // Medium, while a size matching none of the three selects Custom. If two
                        // constants were equal, the earlier branch wins.
                        if (settings.DrawingDownsampleImageTargetSize == _constantProvider.LowQualityDrawingDownsampleImageTargetSize)
                        {
                            DrawingImageQualityPreset = DrawingImageQualityPreset.Low;
                        }
                        else if (settings.DrawingDownsampleImageTargetSize == _constantProvider.MediumQualityDrawingDownsampleImageTargetSize)
                        {
                            DrawingImageQualityPreset = DrawingImageQualityPreset.Medium;
                        }
                        else if (settings.DrawingDownsampleImageTargetSize == _constantProvider.HighQualityDrawingDownsampleImageTargetSize)
                        {
                            DrawingImageQualityPreset = DrawingImageQualityPreset.High;
                        }
                        else
                        {
                            DrawingImageQualityPreset = DrawingImageQualityPreset.Custom;
                        }

                        IsNFCSupported = settings.IsNFCSupported;
                        NFCRawTagPayloadSerializationEncoding = settings.NFCRawTagPayloadSerializationEncoding;
                    })
                    .DisposeWith(disposables);
            }

            // WhenAnyValue emits the current preset on subscription, which Skip(1) drops; the
            // preset set later by the load passes through and writes back the size it was derived
            // from, e.g. Medium rewrites the medium constant, and Custom leaves the loaded size
            // alone. Later user choices overwrite the size with that preset's constant.
            this.WhenAnyValue(x => x.DrawingImageQualityPreset)
                .Skip(1) // skip initial settings update
                .Subscribe(quality =>
                {
                    switch (quality)
                    {
                        // Custom keeps the current size so a user-entered value is not replaced.
                        case DrawingImageQualityPreset.Custom:
                            break;

                        case DrawingImageQualityPreset.Low:
                            DrawingDownsampleImageTargetSize = _constantProvider.LowQualityDrawingDownsampleImageTargetSize;
                            break;

                        case DrawingImageQualityPreset.Medium:
                            DrawingDownsampleImageTargetSize = _constantProvider.MediumQualityDrawingDownsampleImageTargetSize;
                            break;

                        // High, and any other enum value, falls back to the high-quality size.
                        default:
                            DrawingDownsampleImageTargetSize = _constantProvider.HighQualityDrawingDownsampleImageTargetSize;
                            break;
                    }
                })
                .DisposeWith(disposables);
        }
    }
}
