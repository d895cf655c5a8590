/*
 * Lets launch pad shortcuts offer a choice between searching items and searching locations.
 * SearchItemAndLocationAsync shows a two-button dialog and branches on the clicked button id. The
 * item branch hands off to the subclass's SearchItemAsync. The location branch asks the subclass
 * for a reference string, resolves it to a drawing and location, and opens the plan viewer
 * centered on it. Any location step that yields nothing, is cancelled or throws ends in the same
 * error snackbar.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Icon;
using Presentation.Contract.Service.PlanViewer;
using Presentation.ViewModel.PlanViewer;
using Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Shortcut
{
    public abstract class BaseItemAndLocationSearchProjectLaunchPadShortcutFactory : BaseProjectLaunchPadShortcutFactory
    {
        private readonly ILogger _logger;

        private readonly IDialogService _dialogService;

        private readonly ISnackbarMessageService _snackbarMessageService;

        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;

        private readonly IPlanViewerLocationResolver _planViewerLocationResolver;

        private readonly IPlanViewerRedirectionService _planViewerRedirectionService;

        protected BaseItemAndLocationSearchProjectLaunchPadShortcutFactory(
            IEventTracker eventTracker,
            INavigationService navigationService,
            Func<string, IFontBasedIcon, ReactiveCommand<Unit, Unit>, ShortcutItemViewModel>
                shortcutItemViewModelFactory,
            ILogger logger,
            IDialogService dialogService,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            IPlanViewerLocationResolver planViewerLocationResolver,
            IPlanViewerRedirectionService planViewerRedirectionService
        ) : base(eventTracker, navigationService, shortcutItemViewModelFactory)
        {
            logger.AssertNotNull(nameof(logger));
            dialogService.AssertNotNull(nameof(dialogService));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            planViewerLocationResolver.AssertNotNull(nameof(planViewerLocationResolver));
            planViewerRedirectionService.AssertNotNull(nameof(planViewerRedirectionService));

            _logger = logger;
            _dialogService = dialogService;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _planViewerLocationResolver = planViewerLocationResolver;
            _planViewerRedirectionService = planViewerRedirectionService;
        }

        /// <summary>
        /// Meant to be called from a shortcut command. Dismissing the dialog leaves ButtonClicked
        /// null, so neither branch runs and the method returns without doing anything.
        /// </summary>
        protected async Task SearchItemAndLocationAsync()
        {
            // The ids "dataSearch" and "locationSearch" set here are the same strings compared
            // against ButtonClicked further down. Renaming one side alone would make that branch
            // unreachable.
            var configuration = new DialogConfiguration.Builder()
            {
                Title = Resources.i18n.Strings.ProjectLaunchPadShortcutItemLocationAndItemSearchDialogTitle,
                IsDismissable = true,
                Type = DialogConfiguration.DialogType.RequireAcknowledgement,
                Buttons = new System.Collections.Generic.List<DialogButton>
                {
                    new DialogButton("dataSearch")
                    {
                        Title = Resources.i18n.Strings
                            .ProjectLaunchPadShortcutItemLocationAndItemSearchItemsDialogOptionTitle,
                        Style = DialogButton.DialogButtonStyle.Normal,
                        IsEnabled = Observable.Return(true),
                    },
                    new DialogButton("locationSearch")
                    {
                        Title = Resources.i18n.Strings
                            .ProjectLaunchPadShortcutItemLocationAndItemSearchLocationDialogOptionTitle,
                        Style = DialogButton.DialogButtonStyle.Normal,
                        IsEnabled = Observable.Return(true),
                    },
                },
            }.Build();

            var dialogResult = await _dialogService.ShowAsync(configuration);

            // The null-conditional means a dismissed dialog simply fails both comparisons instead
            // of throwing.
            if (dialogResult.ButtonClicked?.Id == "dataSearch")
            {
                EventTracker.UserEvent("Search items");
                try
                {
                    // Only cancellation is swallowed here, with no message shown. Any other
                    // exception from the subclass search goes up to the caller.
                    await SearchItemAsync();
                }
                catch (OperationCanceledException)
                {
                }
            }
            else if (dialogResult.ButtonClicked?.Id == "locationSearch")
            {
                EventTracker.UserEvent("Search locations");
                try
                {
                    // An empty or null reference skips resolution and falls through to the error
                    // snackbar below.
                    var searchForLocationReference = await GetLocationReferenceAsync();
                    if (!string.IsNullOrEmpty(searchForLocationReference))
                    {
                        var resolvedLocation =
                            await _planViewerLocationResolver.ResolveLocationAsync(searchForLocationReference);
                        // A null resolution means the reference matched no known location. That
                        // case also falls through to the error snackbar.
                        if (resolvedLocation != null)
                        {
                            await _planViewerRedirectionService.RedirectToPlanViewerAsync(
                                new NavigationInfo
                                {
                                    Drawing = resolvedLocation.Drawing,
                                    Location = resolvedLocation.Location,
                                    Action = global::Presentation.Contract.Service.PlanViewer.Action.Center,
                                }
                            );

                            // This return is the only way out of the location branch that skips
                            // the error snackbar.
                            return;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, so the user sees the same not-found
                    // snackbar as for an unresolved reference. A cancelled operation also reaches
                    // that snackbar, but without being logged.
                    _logger.Error(ex);
                }

                _snackbarMessageService.Show(
                    _snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(
                        Resources.i18n.Strings.PlanViewerLocationFromInputMethodLocationNotFoundErrorMessage
                    )
                );
            }
        }

        /// <summary>
        /// Implemented by subclasses. Throwing OperationCanceledException ends the item search
        /// silently.
        /// </summary>
        protected abstract Task SearchItemAsync();

        /// <summary>
        /// Implemented by subclasses. Returning null or empty counts as no location, and the user
        /// gets the not-found snackbar.
        /// </summary>
        protected abstract Task<string> GetLocationReferenceAsync();
    }
}
