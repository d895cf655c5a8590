/*
 * Builds the grouped feature-preview list shown to the user and handles the changes made from it.
 * ObserveFeaturePreviews defers to GetFeaturePreviewViewModelsAsync, which asks the flag provider
 * which previews are available, reads each one's stored configuration, and places a
 * FeaturePreviewViewModel for it in one of two titled groups. Each entry's toggle command calls
 * back into SetFeaturePreviewIsEnabledAsync, which saves the enabled state by feature name and
 * shows a snackbar. Some entries also carry a configure command. It re-reads the configuration,
 * edits a JSON meta object through a number input or a modal picker, and saves it back through the
 * configuration manager.
 */
using Autofac;
using Presentation.ViewModel.Feature;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Presentation.ViewModel.Common;
using Presentation.Contract.Provider;
using Presentation.Implementation.Presentation.Provider;
using Presentation.Resources.i18n;
using Common.Contract.Logger;
using Common.Extension;
using System;
using Humanizer;
using System.Reactive;
using DynamicData;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Common.Collection;
using Presentation.ViewModel.Picker;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Collections.ObjectModel;
using ApplicationService.Contract.DataInput;
using Newtonsoft.Json;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Manager;
using static Presentation.ViewModel.Picker.PickerViewModel;
using static Presentation.Implementation.Presentation.Provider.FeaturePreviewConfigurationRegistry;
using ApplicationService.Contract.Geolocation;
using Presentation.Contract.Service.Geolocation;
using System.Reactive.Subjects;

namespace Presentation.Implementation.Presentation.ViewModel.Feature
{
    /// <inheritdoc cref="IFeaturePreviewListViewModelDelegate"/>
    public class FeaturePreviewListViewModelDelegate : IFeaturePreviewListViewModelDelegate
    {
        /// <summary>
        /// Used only to log each enable or disable change made by the toggle handler.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Decides which previews appear at all: a preview whose flag check returns false gets no
        /// entry in any group.
        /// </summary>
        private readonly IFeaturePreviewFlagProvider _featurePreviewFlagProvider;
        /// <summary>
        /// Holds each preview's enabled state and its Meta string. It is read when the list is
        /// built and again inside every configure command, and written by both toggling and
        /// configuring.
        /// </summary>
        private readonly IFeaturePreviewConfigurationManager _featurePreviewConfigurationManager;
        /// <summary>
        /// Every successful toggle or configuration save ends with a success snackbar built by the
        /// factory below.
        /// </summary>
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        /// <summary>
        /// Presents the picker modally. The picker-based configure commands await this before
        /// awaiting the picker's action.
        /// </summary>
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Only the chunk-size configure command uses this, to ask for an integer.
        /// </summary>
        private readonly INumberInputService _numberInputService;
        /// <summary>
        /// Builds a picker from a read-only option list and picker options carrying the title. Each
        /// picker-based command disposes the picker it creates through a using block.
        /// </summary>
        private readonly Func<ReadOnlyObservableCollection<FeaturePreviewConfigurationOption>, PickerOptions?, PickerViewModel<FeaturePreviewConfigurationOption>> _pickerViewModelFactory;

        /// <inheritdoc/>
        public FeaturePreviewListViewModelDelegate(ILogger logger,
            IFeaturePreviewFlagProvider featurePreviewFlagProvider,
            IFeaturePreviewConfigurationManager featurePreviewConfigurationManager,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            INavigationService navigationService, INumberInputService numberInputService,
            Func<ReadOnlyObservableCollection<FeaturePreviewConfigurationOption>, PickerOptions?, PickerViewModel<FeaturePreviewConfigurationOption>> pickerViewModelFactory)
        {
            // Each dependency goes through AssertNotNull, labelled with its parameter name, before
            // any field is assigned.
            logger.AssertNotNull(nameof(logger));
            featurePreviewFlagProvider.AssertNotNull(nameof(featurePreviewFlagProvider));
            featurePreviewConfigurationManager.AssertNotNull(nameof(featurePreviewConfigurationManager));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            navigationService.AssertNotNull(nameof(navigationService));
            numberInputService.AssertNotNull(nameof(numberInputService));
            pickerViewModelFactory.AssertNotNull(nameof(pickerViewModelFactory));

            _logger = logger;
            _featurePreviewFlagProvider = featurePreviewFlagProvider;
            _featurePreviewConfigurationManager = featurePreviewConfigurationManager;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _navigationService = navigationService;
            _numberInputService = numberInputService;
            _pickerViewModelFactory = pickerViewModelFactory;
        }

        /// <inheritdoc/>
        public Task<InformativeMessage> GetInformativeMessageAsync()
        {
            // Completes synchronously with a fixed warning disclaimer; no service is consulted.
            return Task.FromResult(InformativeMessage.Warning(Strings.FeaturePreviewDisclaimerMessage));
        }

        /// <inheritdoc/>
        public IObservable<IEnumerable<IGrouping<string, IFeaturePreviewViewModel>>> ObserveFeaturePreviews()
        {
            // Defer postpones the work until subscription and runs
            // GetFeaturePreviewViewModelsAsync again for every subscriber. Each subscription
            // therefore sees the flags and configurations current at that moment rather than a
            // cached list.
            return Observable.Defer(() => GetFeaturePreviewViewModelsAsync().ToObservable());
        }

        /// <summary>
        /// Checks flags and reads configurations one after another with await, in a fixed order, so
        /// entries appear in the order written here. Each entry's IsEnabled starts from the stored
        /// configuration, not from the flag; the flag only decides whether the entry is listed.
        /// </summary>
        private async Task<IEnumerable<IGrouping<string, IFeaturePreviewViewModel>>> GetFeaturePreviewViewModelsAsync()
        {
            var featurePreviewGroups = new List<IGrouping<string, IFeaturePreviewViewModel>>();

            #region Project synchronization group

            // Collects the entries for the project synchronization group. It stays empty if no
            // flag in this region is on.
            var projectSynchronizationFeaturePreviews = new List<IFeaturePreviewViewModel>();

            if (await _featurePreviewFlagProvider.IsFeaturePreviewEnabledAsync(FeaturePreviewNameRegistry.SynchronizationDataPullOverrideMaxChunkSize))
            {
                // This snapshot sets the initial IsEnabled. The configure command below overwrites
                // the same captured variable when it runs.
                var configuration = await _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.SynchronizationDataPullOverrideMaxChunkSize);

                // Passing SetFeaturePreviewIsEnabledAsync as the delegate means toggling this
                // entry saves by feature name, independent of the captured configuration object.
                projectSynchronizationFeaturePreviews.Add(new FeaturePreviewViewModel(FeaturePreviewNameRegistry.SynchronizationDataPullOverrideMaxChunkSize, SetFeaturePreviewIsEnabledAsync)
                {
                    Name = Strings.FeaturePreviewSynchronizationOverrideDataPullChunkSizeFeatureName,
                    Description = Strings.FeaturePreviewSynchronizationOverrideDataPullChunkSizeFeatureDescription,
                    IsEnabled = configuration.IsEnabled,
                    ConfigurationAttachment = new CommandFeaturePreviewConfigurationAttachment
                    {
                        Title = Strings.FeaturePreviewCommandFeaturePreviewConfigurationAttachmentCommandTitle,
                        ConfigureCommand = ReactiveCommand.CreateFromTask(async () =>
                        {
                            // Get the latest configuration!
                            configuration = await _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.SynchronizationDataPullOverrideMaxChunkSize);

                            // With a null or empty Meta, the configuration type's default is used,
                            // so the input below is prefilled with the default MaxChunkSize;
                            // otherwise the stored JSON is deserialized.
                            var meta = string.IsNullOrEmpty(configuration.Meta) ? default(SynchronizationDataPullOverrideMaxChunkSizeConfiguration) : JsonConvert.DeserializeObject<SynchronizationDataPullOverrideMaxChunkSizeConfiguration>(configuration.Meta);

                            // Bounds the input to 1 through 100000 and prefills the stored value.
                            // For example, a stored chunk size of 500 opens the input showing 500.
                            var result = await _numberInputService.InputIntegerAsync(new IntegerInputConfiguration.Builder
                            {
                                Min = 1,
                                Max = 100000,
                                Value = meta.MaxChunkSize
                            }.Build());

                            // Cancel leaves the stored configuration as it was and shows no
                            // snackbar.
                            if (result.Action == DataInputResultAction.Cancel)
                            {
                                return;
                            }

                            if (result.Action == DataInputResultAction.Clear)
                            {
                                // A cleared input does not abort. It stores the type's
                                // default chunk size, replacing any earlier override.
                                meta.MaxChunkSize = default;
                            }
                            else
                            {
                                // Any action other than Cancel or Clear takes the entered number
                                // as the new chunk size.
                                meta.MaxChunkSize = result.Value.Number;
                            }

                            // Saves the freshly read configuration together with the re-serialized
                            // meta. The success snackbar follows only after this await completes.
                            await _featurePreviewConfigurationManager.SetFeaturePreviewConfigurationAsync(configuration, JsonConvert.SerializeObject(meta));

                            _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateSuccessSnackbarMessage(Strings.FeaturePreviewConfigurationSavedToastMessage));
                        })
                    }
                });
            }

            // Toggle-only entry: it has no configuration attachment, so only its enabled state is
            // ever stored.
            if (await _featurePreviewFlagProvider.IsFeaturePreviewEnabledAsync(FeaturePreviewNameRegistry.SynchronizationResourcePaging))
            {
                var configuration = await _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.SynchronizationResourcePaging);

                projectSynchronizationFeaturePreviews.Add(new FeaturePreviewViewModel(FeaturePreviewNameRegistry.SynchronizationResourcePaging, SetFeaturePreviewIsEnabledAsync)
                {
                    Name = Strings.FeaturePreviewSynchronizationResourceDownloadPagingFeatureName,
                    Description = Strings.FeaturePreviewSynchronizationResourceDownloadPagingFeatureDescription,
                    IsEnabled = configuration.IsEnabled,
                });
            }

            // Also toggle-only. Like every other entry, it is listed only when its flag is on.
            if (await _featurePreviewFlagProvider.IsFeaturePreviewEnabledAsync(FeaturePreviewNameRegistry.ManagedHttpMessageHandler))
            {
                var configuration = await _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.ManagedHttpMessageHandler);

                projectSynchronizationFeaturePreviews.Add(new FeaturePreviewViewModel(FeaturePreviewNameRegistry.ManagedHttpMessageHandler, SetFeaturePreviewIsEnabledAsync)
                {
                    Name = Strings.FeaturePreviewManagedHttpMessageHandlerFeatureName,
                    Description = Strings.FeaturePreviewManagedHttpMessageHandlerFeatureDescription,
                    IsEnabled = configuration.IsEnabled
                });
            }

            // The group is added even when it has no entries; empty groups are removed at the end
            // of the method.
            featurePreviewGroups.Add(new Grouping<string, IFeaturePreviewViewModel>
            {
                Key = Strings.FeaturePreviewProjectSynchronizationFeaturePreviewGroupTitle,
                Values = projectSynchronizationFeaturePreviews
            });

            #endregion

            #region Application UI Customization

            // Collects the application UI customization entries, following the same
            // flag-then-configuration pattern as the group above.
            var appUXCustomizationFeatures = new List<IFeaturePreviewViewModel>();

            if (await _featurePreviewFlagProvider.IsFeaturePreviewEnabledAsync(FeaturePreviewNameRegistry.GeolocationCaptureOverrideStrategy))
            {
                var configuration = await _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.GeolocationCaptureOverrideStrategy);

                appUXCustomizationFeatures.Add(new FeaturePreviewViewModel(FeaturePreviewNameRegistry.GeolocationCaptureOverrideStrategy, SetFeaturePreviewIsEnabledAsync)
                {
                    Name = Strings.FeaturePreviewGeolocationCaptureOverrideStrategyFeaturePreviewName,
                    Description = Strings.FeaturePreviewGeolocationCaptureOverrideStrategyFeaturePreviewDescription,
                    IsEnabled = configuration.IsEnabled,
                    ConfigurationAttachment = new CommandFeaturePreviewConfigurationAttachment
                    {
                        Title = Strings.FeaturePreviewCommandFeaturePreviewConfigurationAttachmentCommandTitle,
                        ConfigureCommand = ReactiveCommand.CreateFromTask(async () =>
                        {
                            // Re-read on every run because the list may have been built long
                            // before, and another save may have changed Meta since.
                            configuration = await _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.GeolocationCaptureOverrideStrategy);

                            // A null or empty Meta falls back to the configuration type's default
                            // instead of being deserialized.
                            var meta = string.IsNullOrEmpty(configuration.Meta) ? default(GeolocationCaptureOverrideStrategyConfiguration) : JsonConvert.DeserializeObject<GeolocationCaptureOverrideStrategyConfiguration>(configuration.Meta);

                            var options = new ObservableCollection<FeaturePreviewConfigurationOption>();

                            // Adds one option per GeolocationCaptureStrategy value, with the
                            // value's name as both display text and stored value. Meta therefore
                            // stores enum names as strings.
                            options.Add(Enum.GetValues(typeof(GeolocationCaptureStrategy)).Cast<GeolocationCaptureStrategy>().Select(s =>
                                {
                                    var text = s.ToString();
                                    return new FeaturePreviewConfigurationOption(text, text);
                                }));

                            // Matches by the stored string. When nothing matches, currentOption is
                            // null and string.Format renders it as empty text in the picker title.
                            var currentOption = options.FirstOrDefault(x => (x.Option as string) == meta.Strategy);

                            // The using block disposes the picker on every path out, including the
                            // early return when the action is not Set.
                            using (var pickerViewModel = _pickerViewModelFactory(
                                new ReadOnlyObservableCollection<FeaturePreviewConfigurationOption>(options),
                                PickerOptions.From($"{string.Format(Strings.FeaturePreviewConfigurationPickerCurrentOptionPickerTitle, currentOption?.Text)}")))
                            {
                                // ToTask subscribes right away, so the first action is captured
                                // even if the picker emits it before PresentModalAsync returns.
                                var showingActionTask = pickerViewModel.ActionObservable.FirstAsync().ToTask();

                                // The modal is presented first, and the action task created above
                                // is awaited only afterwards.
                                await _navigationService.PresentModalAsync(pickerViewModel);

                                // Yields the first action the picker emits, whether it is Set or
                                // another action.
                                var result = await showingActionTask;

                                // WhenAnyValue emits the current IsShown first, so this returns at
                                // once if the picker is already hidden. Otherwise it waits until
                                // the picker closes, before the picker is disposed or anything is
                                // saved.
                                await pickerViewModel.WhenAnyValue(x => x.IsShown).Where(x => x == false).FirstOrDefaultAsync();

                                // Only Set saves. Any other action returns without writing or
                                // showing a snackbar.
                                if (result.Action != DataInputResultAction.Set)
                                {
                                    return;
                                }

                                // The options were built with string values, so the cast yields
                                // the chosen enum name.
                                meta.Strategy = result.Value.Option as string;
                            }

                            // Runs after the using block, so the picker is already disposed when
                            // the configuration is written.
                            await _featurePreviewConfigurationManager.SetFeaturePreviewConfigurationAsync(configuration, JsonConvert.SerializeObject(meta));

                            _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateSuccessSnackbarMessage(Strings.FeaturePreviewConfigurationSavedToastMessage));
                        })
                    }
                });
            }

            // Uses the same picker flow as the capture strategy entry, applied to
            // GeolocationCaptureAccuracy and the Accuracy field.
            if (await _featurePreviewFlagProvider.IsFeaturePreviewEnabledAsync(FeaturePreviewNameRegistry.GeolocationCaptureOverrideAccuracy))
            {
                var configuration = await _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.GeolocationCaptureOverrideAccuracy);

                appUXCustomizationFeatures.Add(new FeaturePreviewViewModel(FeaturePreviewNameRegistry.GeolocationCaptureOverrideAccuracy, SetFeaturePreviewIsEnabledAsync)
                {
                    Name = Strings.FeaturePreviewGeolocationCaptureOverrideAccuracyFeaturePreviewName,
                    Description = Strings.FeaturePreviewGeolocationCaptureOverrideAccuracyFeaturePreviewDescription,
                    IsEnabled = configuration.IsEnabled,
                    ConfigurationAttachment = new CommandFeaturePreviewConfigurationAttachment
                    {
                        Title = Strings.FeaturePreviewCommandFeaturePreviewConfigurationAttachmentCommandTitle,
                        ConfigureCommand = ReactiveCommand.CreateFromTask(async () =>
                        {
                            // Fresh read, as in the other configure commands, so the save below
                            // writes on top of the latest configuration.
                            configuration = await _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.GeolocationCaptureOverrideAccuracy);

                            var meta = string.IsNullOrEmpty(configuration.Meta) ? default(GeolocationCaptureOverrideAccuracyConfiguration) : JsonConvert.DeserializeObject<GeolocationCaptureOverrideAccuracyConfiguration>(configuration.Meta);

                            var options = new ObservableCollection<FeaturePreviewConfigurationOption>();

                            // Each GeolocationCaptureAccuracy name becomes both the display text
                            // and the stored value.
                            options.Add(Enum.GetValues(typeof(GeolocationCaptureAccuracy)).Cast<GeolocationCaptureAccuracy>().Select(s =>
                            {
                                var text = s.ToString();
                                return new FeaturePreviewConfigurationOption(text, text);
                            }));

                            // An absent or unmatched Accuracy leaves the current-option text in
                            // the title empty.
                            var currentOption = options.FirstOrDefault(x => (x.Option as string) == meta.Accuracy);

                            using (var pickerViewModel = _pickerViewModelFactory(
                                new ReadOnlyObservableCollection<FeaturePreviewConfigurationOption>(options),
                                PickerOptions.From($"{string.Format(Strings.FeaturePreviewConfigurationPickerCurrentOptionPickerTitle, currentOption?.Text)}")))
                            {
                                // Subscribed before presenting the picker, so its first action
                                // cannot be missed.
                                var showingActionTask = pickerViewModel.ActionObservable.FirstAsync().ToTask();

                                await _navigationService.PresentModalAsync(pickerViewModel);

                                var result = await showingActionTask;

                                // Waits for the picker to close before leaving the using block.
                                await pickerViewModel.WhenAnyValue(x => x.IsShown).Where(x => x == false).FirstOrDefaultAsync();

                                // Any action other than Set ends the command with nothing saved.
                                if (result.Action != DataInputResultAction.Set)
                                {
                                    return;
                                }

                                // Stores the chosen enum name string.
                                meta.Accuracy = result.Value.Option as string;
                            }

                            // Reached only after a Set choice.
                            await _featurePreviewConfigurationManager.SetFeaturePreviewConfigurationAsync(configuration, JsonConvert.SerializeObject(meta));

                            _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateSuccessSnackbarMessage(Strings.FeaturePreviewConfigurationSavedToastMessage));
                        })
                    }
                });
            }

            // Unlike the geolocation pickers, this picker offers a fixed list rather than values
            // taken from an enum.
            if (await _featurePreviewFlagProvider.IsFeaturePreviewEnabledAsync(FeaturePreviewNameRegistry.ImageEditorServiceSelection))
            {
                var configuration = await _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.ImageEditorServiceSelection);

                appUXCustomizationFeatures.Add(new FeaturePreviewViewModel(FeaturePreviewNameRegistry.ImageEditorServiceSelection, SetFeaturePreviewIsEnabledAsync)
                {
                    Name = Strings.FeaturePreviewImageEditorServiceSelectionFeaturePreviewName,
                    Description = Strings.FeaturePreviewImageEditorServiceSelectionFeaturePreviewDescription,
                    IsEnabled = configuration.IsEnabled,
                    ConfigurationAttachment = new CommandFeaturePreviewConfigurationAttachment
                    {
                        Title = Strings.FeaturePreviewCommandFeaturePreviewConfigurationAttachmentCommandTitle,
                        ConfigureCommand = ReactiveCommand.CreateFromTask(async () =>
                        {
                            configuration = await _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.ImageEditorServiceSelection);

                            var meta = string.IsNullOrEmpty(configuration.Meta) ? default(ImageEditorServiceSelectionConfiguration) : JsonConvert.DeserializeObject<ImageEditorServiceSelectionConfiguration>(configuration.Meta);

                            // Display text and stored value differ here. Picking "Default" stores
                            // "skia" and picking "Advanced" stores "syncfusion", so Meta holds the
                            // second string.
                            var options = new ObservableCollection<FeaturePreviewConfigurationOption>
                            {
                                new FeaturePreviewConfigurationOption("Default", "skia"),
                                new FeaturePreviewConfigurationOption("Advanced", "syncfusion")
                            };

                            // Compared against stored values, while the title shows the matched
                            // display text. For example, a stored "syncfusion" shows "Advanced".
                            var currentOption = options.FirstOrDefault(x => (x.Option as string) == meta.ServiceName);

                            using (var pickerViewModel = _pickerViewModelFactory(
                                new ReadOnlyObservableCollection<FeaturePreviewConfigurationOption>(options),
                                PickerOptions.From($"{string.Format(Strings.FeaturePreviewConfigurationPickerCurrentOptionPickerTitle, currentOption?.Text)}")))
                            {
                                // Uses the same capture-before-present ordering as the other
                                // pickers.
                                var showingActionTask = pickerViewModel.ActionObservable.FirstAsync().ToTask();

                                await _navigationService.PresentModalAsync(pickerViewModel);

                                var result = await showingActionTask;

                                // Waits until the picker is hidden before it is disposed.
                                await pickerViewModel.WhenAnyValue(x => x.IsShown).Where(x => x == false).FirstOrDefaultAsync();

                                if (result.Action != DataInputResultAction.Set)
                                {
                                    return;
                                }

                                // Writes the stored value, not the display text.
                                meta.ServiceName = result.Value.Option as string;
                            }

                            await _featurePreviewConfigurationManager.SetFeaturePreviewConfigurationAsync(configuration, JsonConvert.SerializeObject(meta));

                            _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateSuccessSnackbarMessage(Strings.FeaturePreviewConfigurationSavedToastMessage));
                        })
                    }
                });
            }

            // Toggle-only entry with no configure command.
            if (await _featurePreviewFlagProvider.IsFeaturePreviewEnabledAsync(FeaturePreviewNameRegistry.ApplicationContextRestorer))
            {
                var configuration = await _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.ApplicationContextRestorer);

                appUXCustomizationFeatures.Add(new FeaturePreviewViewModel(FeaturePreviewNameRegistry.ApplicationContextRestorer, SetFeaturePreviewIsEnabledAsync)
                {
                    Name = Strings.FeaturePreviewApplicationContextRestorerFeaturePreviewName,
                    Description = Strings.FeaturePreviewApplicationContextRestorerFeaturePreviewDescription,
                    IsEnabled = configuration.IsEnabled
                });
            }

            // Added unconditionally, like the synchronization group; the filter below drops it if
            // it has no entries.
            featurePreviewGroups.Add(new Grouping<string, IFeaturePreviewViewModel>
            {
                Key = Strings.FeaturePreviewApplicationUICustomizationFeaturePreviewGroupTitle,
                Values = appUXCustomizationFeatures
            });

            #endregion

            // Keeps only groups that enumerate at least one entry, so if every flag is off the
            // result is an empty list. ToList runs the filter once, so later enumeration does not
            // call Any again.
            return featurePreviewGroups.Where(group => group.Any()).ToList();
        }

        /// <summary>
        /// Toggle handler passed to every FeaturePreviewViewModel. It saves the enabled state by
        /// feature name, then logs the change and shows an enabled or disabled snackbar; logging
        /// and the snackbar happen only after the save completes.
        /// </summary>
        private async Task SetFeaturePreviewIsEnabledAsync(FeaturePreviewViewModel featurePreviewViewModel, bool isEnabled)
        {
            var featureName = featurePreviewViewModel.FeatureName;

            await _featurePreviewConfigurationManager.SetFeaturePreviewConfigurationAsync(featureName, isEnabled);

            var message = isEnabled ? Strings.FeaturePreviewEnabledToastMessage : Strings.FeaturePreviewDisabledToastMessage;

            // Logs the feature name with the new value. For example, a preview turned off logs its
            // name followed by "isEnabled: False".
            _logger.Info($"{featureName}: isEnabled: {isEnabled}");

            _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateSuccessSnackbarMessage(message));
        }

        /// <summary>
        /// List entry whose toggle goes through the injected delegate. Name, Description, IsEnabled
        /// and ConfigurationAttachment are set through object initializers in the builder method
        /// above.
        /// </summary>
        private class FeaturePreviewViewModel : ReactiveObject, IFeaturePreviewViewModel
        {
            private readonly string _featureName;
            private readonly Func<FeaturePreviewViewModel, bool, Task> _setEnabledDelegate;

            public FeaturePreviewViewModel(string featureName, Func<FeaturePreviewViewModel, bool, Task> setEnabledDelegate)
            {
                _featureName = featureName;
                _setEnabledDelegate = setEnabledDelegate;

                // IsEnabled changes only after the delegate's task completes. If saving throws,
                // the assignment below is not reached and the entry keeps its previous state.
                SetEnabledCommand = ReactiveCommand.CreateFromTask<bool>(async isEnabled =>
                {
                    await _setEnabledDelegate(this, isEnabled);

                    IsEnabled = isEnabled;
                });
            }

            /// <summary>
            /// Assigned in every object initializer above; null! only suppresses the nullable
            /// warning until then.
            /// </summary>
            public string Name { get; set; } = null!;

            public string Description { get; set; } = null!;

            /// <summary>
            /// [Reactive] makes IsEnabled raise change notifications, so the UI follows the update
            /// made by SetEnabledCommand.
            /// </summary>
            [Reactive]
            public bool IsEnabled { get; set; }

            /// <summary>
            /// Exposed internally so SetFeaturePreviewIsEnabledAsync can save under the entry's
            /// name.
            /// </summary>
            internal string FeatureName => _featureName;

            /// <summary>
            /// Takes the requested enabled state as its parameter.
            /// </summary>
            public ReactiveCommand<bool, Unit> SetEnabledCommand { get; }

            /// <summary>
            /// Null for toggle-only entries; set to a command attachment for the configurable ones.
            /// </summary>
            public IFeaturePreviewConfigurationAttachment? ConfigurationAttachment { get; set; }
        }

        /// <summary>
        /// Pairs a button title with the configure command. Every instance built above uses the
        /// same shared title string.
        /// </summary>
        private class CommandFeaturePreviewConfigurationAttachment : ICommandFeaturePreviewConfigurationAttachment
        {
            public string Title { get; set; }

            public ReactiveCommand<Unit, Unit> ConfigureCommand { get; set; }
        }

        /// <summary>
        /// Picker option carrying a display Text and a separate stored value.
        /// </summary>
        public class FeaturePreviewConfigurationOption : BaseOptionViewModel
        {
            private readonly object _option;

            public FeaturePreviewConfigurationOption(string text, object option)
            {
                Text = text;
                _option = option;
            }

            /// <summary>
            /// Id reuses Text, so two options with the same text would share an Id.
            /// </summary>
            public override string Id => Text;

            public override string Text { get; }

            /// <summary>
            /// Internal, so only this assembly reads the stored value; the configure commands cast
            /// it to string.
            /// </summary>
            internal object Option => _option;
        }
    }
}
