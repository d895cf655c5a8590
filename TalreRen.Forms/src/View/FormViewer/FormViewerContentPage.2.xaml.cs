/*
 * Wires a form-viewer page to its FormViewerViewModel each time the page is activated, and tears
 * every binding down again on deactivation. It swaps the control view inside ContainerView to
 * match the kind of control view model currently exposed, keeping an inline view when the kind has
 * not changed. A progress pipeline turns the control's loading state into values that fade a
 * percentage bar in, animate it, hold it and fade it out. The remaining bindings connect the
 * banner to the current status label, plus the menu item, buttons, footer message and control-mode
 * editor.
 */
#region

using System;
using System.Drawing;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Autofac;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.View.FormViewer.Control.ExternalEditor;
using TalreRen.Forms.View.FormViewer.Control.InlineEditor;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using TalreRen.Forms.Controls.Menu;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Controls.Menu;
using TalreRen.Toolkit.XF.Extensions;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.Control;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;
using ContentView = Xamarin.Forms.ContentView;

#endregion

namespace TalreRen.Forms.View.FormViewer
{
    public partial class FormViewerContentPage : BaseWithBannerContentPage<FormViewerViewModel>
    {
        public FormViewerContentPage(
            FormViewerActivityScopeRequestContext scopeRequestContext)
        {
            // Must run before WhenActivated touches named elements such as ContainerView, Banner
            // or PercentageCompleteProgressBar, which the generated markup code creates.
            InitializeComponent();

            // Everything added to disposables is disposed on deactivation, so each activation
            // builds a fresh set of subscriptions and none pile up across visits.
            this.WhenActivated(
                disposables =>
                {
                    // The menu item follows the visibility of the current control view model, and
                    // it re-evaluates when that view model is replaced.
                    this.OneWayBind(
                            ViewModel,
                            viewModel =>
                                viewModel!
                                    .FormViewerControlViewModel!
                                    .ControlIsVisible,
                            view => view.SubscribedMenuItem.IsVisible)
                        .DisposeWith(disposables);

                    // Fires with the current control view model and again on each replacement,
                    // deciding whether ContainerView gets a new view or keeps its existing one.
                    this.WhenAnyValue(
                            view => view.ViewModel!
                                .FormViewerControlViewModel)
                        .Subscribe(
                            controlVM =>
                            {
                                // With no control view model the container is emptied and the
                                // stored reference cleared, so a later inline view model fails the
                                // guard at the inline case and gets a new view.
                                if (controlVM is null)
                                {
                                    ContainerView.Content = null;
                                    SwapFormViewerControlReference(null);
                                    return;
                                }
                                
                                switch (controlVM)
                                {
                                    // An external view builds its web view for the view model it
                                    // was first given, so every external view model gets a new
                                    // view; an inline view is rebuilt only when the kind differs.
                                    case ExternalEditorFormViewerControlViewModel
                                        externalEditorVM:
                                    {
                                        var formViewerControlView =
                                            ExternalEditorFormViewerControlContentViewFactory.Invoke();
                                        // Interaction events from the new view go to
                                        // ControlOnIsInteractedWith, which is defined elsewhere in
                                        // the class.
                                        formViewerControlView.IsInteractedWith +=
                                            ControlOnIsInteractedWith;

                                        // The reference is swapped before the view is shown; the
                                        // inline guard below reads _formViewerControlView to
                                        // decide whether a view can be reused.
                                        SwapFormViewerControlReference(formViewerControlView);
                                        ContainerView.Content =
                                            formViewerControlView;
                                        // An explicit BindingContext gives the control its own
                                        // view model rather than the page's, which it would
                                        // otherwise inherit from its parent.
                                        formViewerControlView.BindingContext =
                                            externalEditorVM;
                                        break;
                                    }
                                    // Only taken when the current view is not already an inline
                                    // view, for example after an external view, or when there is
                                    // no view at all.
                                    case InlineEditorFormViewerControlViewModel
                                        inlineEditorVM when !(this.
                                            _formViewerControlView is InlineEditorFormViewerControlContentView):
                                    {
                                        var formViewerControlView =
                                            InlineEditorFormViewerControlContentViewFactory.Invoke();
                                        // Same hookup as the external case, so both kinds of view
                                        // report interaction to the page.
                                        formViewerControlView.IsInteractedWith +=
                                            ControlOnIsInteractedWith;


                                        SwapFormViewerControlReference(formViewerControlView);
                                        ContainerView.Content =
                                            formViewerControlView;
                                        formViewerControlView.BindingContext =
                                            inlineEditorVM;
                                        break;
                                    }
                                    // Reached only when an inline view is already in place, so the
                                    // existing content is kept and only rebound; an
                                    // inline-to-inline change never rebuilds the view.
                                    case InlineEditorFormViewerControlViewModel:
                                    {
                                        ContainerView.Content.BindingContext = controlVM;
                                        break;
                                    }
                                }
                            })
                        .DisposeWith(disposables);

                    // Emits one progress value per change of the current control's loading state.
                    // While IsLoading or IsLoadingCompletely is set, the value is
                    // PercentageCompleteOfAllChildrenThatAreLoading; otherwise it is 100. A null
                    // control contributes nothing. Switch drops the previous control's stream, so
                    // only the latest control drives the bar.
                    this.WhenAnyValue(view => view.ViewModel!.FormViewerControlViewModel)
                        .Select(
                            vm => vm is null
                                ? Observable.Empty<double?>()
                                : vm.WhenAnyValue(
                                        vm2 => vm2.IsLoading,
                                        vm2 => vm2.IsLoadingCompletely,
                                        (isLoading, isLoadingCompletely) => !isLoading && !isLoadingCompletely)
                                    .CombineLatest(
                                        vm.WhenAnyValue(vm2 => vm2.PercentageCompleteOfAllChildrenThatAreLoading),
                                        (isNotLoading, percentageCompleteOfAllChildrenThatAreLoading) =>
                                            isNotLoading
                                                ? 100d
                                                : (double?)percentageCompleteOfAllChildrenThatAreLoading))
                        .Switch()
                        .ObserveOnMainThread()
                        .Subscribe(
                            progress =>
                            {
                                // Null values are dropped and the bar is left exactly as it was.
                                if (!(progress is { } progressNotNull))
                                {
                                    return;
                                }

                                // Runs on the main thread because of ObserveOnMainThread, so it
                                // can touch views and animations directly.
                                void showPercentageCompleteContainer()
                                {
                                    ContentView containerView = PercentageCompleteProgressBarContainer;
                                    Label labelView = PercentageCompleteProgressBar.LabelView as Label;

                                    // At 100 or above the complete colors apply; for example 99.5
                                    // still gets the incomplete colors.
                                    if (progressNotNull >= 100)
                                    {
                                        ((Xamarin.Forms.View)((Element)PercentageCompleteProgressBar.LabelView).Parent)
                                            .BackgroundColor = completeProgressBackgroundColor;
                                        labelView.TextColor =
                                            completeProgressTextColor;
                                    }
                                    else
                                    {
                                        ((Xamarin.Forms.View)((Element)PercentageCompleteProgressBar.LabelView).Parent)
                                            .BackgroundColor = incompleteProgressBackgroundColor;
                                        labelView.TextColor =
                                            incompleteProgressTextColor;
                                    }

                                    // Both animations are aborted, so each new value restarts the
                                    // hold-then-fade timer and the bar stays visible for the full
                                    // showing duration after the latest update.
                                    containerView.AbortAnimation(
                                        _percentageCompleteContainerFadeOutAnimationId);
                                    containerView.AbortAnimation(
                                        _percentageCompleteContainerFadeInAnimationId);

                                    // The fade-in length depends on the current opacity. Fully
                                    // visible takes 1 ms, partly faded takes 50 ms, and hidden
                                    // takes 250 ms. A bar caught mid fade-out therefore comes back
                                    // almost at once.
                                    int fadeInDuration = containerView.Opacity switch
                                    {
                                        >= 1 => 1,
                                        > 0 => 50,
                                        _ => 250
                                    };
                                    int fadeOutDuration = 250;

                                    // With 4 s of showing and a 250 ms fade-out, the fraction is
                                    // 4000 / 4250, about 0.941.
                                    double totalShowingDuration =
                                        _percentageCompleteShowingDuration.TotalMilliseconds;
                                    double showingDurationPercentageOfTotal = totalShowingDuration /
                                                                              (totalShowingDuration +
                                                                               fadeOutDuration);

                                    // One 4250 ms animation. Its first segment, from 0 to 0.941,
                                    // is an empty callback that only holds the bar for 4 s. Its
                                    // second segment, from 0.941 to 1, takes opacity from 1 to 0
                                    // over the last 250 ms. The 16 is the frame interval in
                                    // milliseconds.
                                    containerView.Animate(
                                        _percentageCompleteContainerFadeOutAnimationId,
                                        new Animation
                                        {
                                            {
                                                0,
                                                showingDurationPercentageOfTotal,
                                                new Animation(
                                                    v => { }, 0,
                                                    1)
                                            },
                                            {
                                                showingDurationPercentageOfTotal, 1,
                                                new Animation(
                                                    v => { containerView.Opacity = v; }, 1,
                                                    0)
                                            }
                                        },
                                        16, (uint)
                                        (totalShowingDuration + fadeOutDuration));

                                    // Exact comparison with 1; any partial opacity, including mid
                                    // fade-out, takes the fade-in branch instead.
                                    if (containerView.Opacity == 1)
                                    {
                                        HorizontalProgressBarWithLabel progressBar = PercentageCompleteProgressBar;

                                        // Aborting first lets a new value take over from wherever
                                        // the previous percentage animation had reached.
                                        progressBar.AbortAnimation(
                                            _percentageCompleteProgressAnimationId);
                                        // The bar is already visible, so the percentage moves
                                        // straight to the new value over 500 ms with SinIn easing.
                                        // For example, it goes from the current 0.25 to 0.6 for a
                                        // progress of 60.
                                        progressBar.Animate(
                                            _percentageCompleteProgressAnimationId,
                                            new Animation(
                                                p =>
                                                {
                                                    progressBar.Percentage = (float)p;
                                                }, progressBar.Percentage,
                                                (double)progressNotNull / 100),
                                            16,
                                            500, Easing.SinIn);
                                    }
                                    else
                                    {
                                        // Fades opacity from its current value up to 1 over
                                        // fadeInDuration, with the percentage change held back
                                        // until the bar is mostly visible.
                                        containerView.Animate(
                                            _percentageCompleteContainerFadeInAnimationId,
                                            new Animation(
                                                v =>
                                                {
                                                    containerView.Opacity = v;

                                                    HorizontalProgressBarWithLabel progressBar =
                                                        PercentageCompleteProgressBar;
                                                    // Once opacity passes 0.8, the percentage animation
                                                    // starts a single time. The AnimationIsRunning check
                                                    // stops later frames of this fade from restarting
                                                    // it.
                                                    if (v > 0.8 && !progressBar.AnimationIsRunning(
                                                            _percentageCompleteProgressAnimationId))
                                                    {
                                                        progressBar.AbortAnimation(
                                                            _percentageCompleteProgressAnimationId);
                                                        // This percentage animation is shorter than the one
                                                        // in the visible branch, 250 ms with default easing,
                                                        // so the fill finishes soon after the fade-in does.
                                                        progressBar.Animate(
                                                            _percentageCompleteProgressAnimationId,
                                                            new Animation(
                                                                p =>
                                                                {
                                                                    progressBar.Percentage = (float)p;
                                                                }, progressBar.Percentage,
                                                                (double)progress / 100),
                                                            16,
                                                            250);
                                                    }
                                                },
                                                containerView.Opacity, 1),
                                            16,
                                            (uint)fadeInDuration);
                                    }
                                }

                                // The local function is declared and then called once for each
                                // non-null progress value.
                                showPercentageCompleteContainer();
                            }

                        )
                        .DisposeWith(disposables);

                    // The more-actions button and the menu item bound below run the same close
                    // command.
                    this.OneWayBind(
                            ViewModel,
                            viewModel => viewModel!.CloseFormViewerCommand,
                            view => view.MoreActionsButton.Command)
                        .DisposeWith(disposables);

                    // The footer shows whatever warning text the view model exposes.
                    this.OneWayBind(
                            ViewModel,
                            viewModel => viewModel!.WarningMessage,
                            view => view.MessageFooter.Message)
                        .DisposeWith(disposables);

                    this.OneWayBind(
                            ViewModel,
                            viewModel => viewModel!.FormTitle,
                            view => view.SubscribedMenuItem.Text)
                        .DisposeWith(disposables);

                    this.OneWayBind(
                            ViewModel,
                            viewModel => viewModel!.CloseFormViewerCommand,
                            view => view.SubscribedMenuItem.Command)
                        .DisposeWith(disposables);

                    // Banner color follows the current status label. Switch drops the previous
                    // label's color stream when the label is replaced, and with no label the
                    // banner is transparent. The System.Drawing color is converted to a
                    // Xamarin.Forms Color before being bound.
                    this.WhenAnyValue(
                            view => view.ViewModel!.CurrentFormStatusLabel)
                        .Select(
                            formStatusLabelVM => formStatusLabelVM?.WhenAnyValue(vm => vm.Color) ??
                                                 Observable.Return(System.Drawing.Color.Transparent))
                        .Switch()
                        .Select(color => (Color)color)
                        .BindTo(this, v => v.Banner.BackgroundColor)
                        .DisposeWith(disposables);

                    // Banner text follows the current label's title in the same way, and becomes
                    // null when there is no label.
                    this.WhenAnyValue(
                            view => view.ViewModel!.CurrentFormStatusLabel)
                        .Select(
                            formStatusLabelVM => formStatusLabelVM?.WhenAnyValue(vm => vm.Title) ??
                                                 Observable.Return<string>(null))
                        .Switch()
                        .BindTo(this, v => v.Banner.Text)
                        .DisposeWith(disposables);

                    // Tapping the banner runs the status-history command.
                    this.OneWayBind(
                            ViewModel,
                            viewModel => viewModel!.ShowFormStatusHistoryCommand,
                            view => view.Banner.Command)
                        .DisposeWith(disposables);

                    // Pushes the view model's mode into the editor whenever the mode changes.
                    ViewModel!.WhenAnyValue(vm => vm.FormViewerControlMode)
                        .BindTo(this, v => v.FormViewerControlModeEditor.FormViewerControlMode)
                        .DisposeWith(disposables);

                    // The editor runs this command when the user changes the mode.
                    this.OneWayBind(
                            ViewModel,
                            viewModel => viewModel!.SetFormViewerControlModeCommand,
                            view => view.FormViewerControlModeEditor.FormViewerControlModeChangedCommand)
                        .DisposeWith(disposables);

                    // A two-way binding on the same property, so a mode set in the editor is also
                    // written back to FormViewerControlMode.
                    this.Bind(
                            ViewModel,
                            viewModel => viewModel!.FormViewerControlMode,
                            view => view.FormViewerControlModeEditor.FormViewerControlMode)
                        .DisposeWith(disposables);
                });
        }

        /// <summary>
        /// How long the percentage bar stays fully visible after the latest update before its 250
        /// ms fade-out. This sets the 4000 / 4250 split of the fade-out animation.
        /// </summary>
        private static readonly TimeSpan _percentageCompleteShowingDuration = TimeSpan.FromSeconds(4);
    }
}
