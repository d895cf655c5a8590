/*
 * A form viewer page that wires view model state to its controls and animates a completion
 * progress bar. InitUi ties each subscription to the given disposables: the subscribed menu item's
 * visibility, the status banner's colour, text and tap command, which editor view the container
 * shows, and the progress bar. The current editor view lives in _formViewerControlView and is
 * replaced only through SwapFormViewerControlReference, which disposes the old view and detaches
 * its interaction handler. Each progress update fades the bar in, animates the fill, holds it and
 * then fades it out, and any editor interaction fades it out early.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.Control;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.View.FormViewer.Control;
using TalreRen.Forms.View.FormViewer.Control.ExternalEditor;
using TalreRen.Forms.View.FormViewer.Control.InlineEditor;
using TalreRen.Toolkit.XF.Extensions;
using Splat;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer
{
    public partial class FormViewerContentPage : BaseWithBannerContentPage<FormViewerViewModel>
    {
        
        #region Members

        /// <summary>
        /// Current editor view, or null when none is shown; the interaction handler is attached to
        /// it and must be detached when it is replaced.
        /// </summary>
        private Xamarin.Forms.View _formViewerControlView;
        /// <summary>
        /// The three animation names are shared by the progress handler in InitUi and by
        /// ControlOnIsInteractedWith, so each can abort the other's animation on the same view.
        /// </summary>
        private const string _percentageCompleteContainerFadeInAnimationId = "fadeInAnimation";
        private const string _percentageCompleteProgressAnimationId = "progressAnimation";
        private const string _percentageCompleteContainerFadeOutAnimationId = "fadeOutAnimation";
        /// <summary>
        /// Time the bar stays visible before it starts to fade out; it is used as 4000 ms in the
        /// key-frame split below.
        /// </summary>
        private static readonly TimeSpan _percentageCompleteShowingDuration = TimeSpan.FromSeconds(4);
        
        #endregion

        #region Properties

        /// <summary>
        /// Called each time a new editor view is needed, with no null check, so both factories must
        /// be assigned before the view model supplies a control view model of the matching kind.
        /// </summary>
        public Func<ExternalEditorFormViewerControlContentView> ExternalEditorFormViewerControlContentViewFactory { get; set; }
        public Func<InlineEditorFormViewerControlContentView> InlineEditorFormViewerControlContentViewFactory { get; set; }

        #endregion
        
        #region Constructor

        public FormViewerContentPage()
        {
            InitializeComponent();
        }

        #endregion
        
        #region Overrides
        
        /// <summary>
        /// When the page leaves navigation, the editor view is disposed and unhooked, but
        /// ContainerView.Content is left as it is.
        /// </summary>
        public override void OnRemovedFromNavigationStack()
        {
            base.OnRemovedFromNavigationStack();

            SwapFormViewerControlReference(null);
        }

        protected override void InitUi(CompositeDisposable disposables)
        {
            // The base setup runs first. After it, the subscribed menu item is shown only when
            // neither the subscribe command nor the show-subscribe command can execute (false and
            // false gives visible).
            base.InitUi(disposables);

            /* Subscribe Form Section */
            this.WhenAnyObservable(x => x.ViewModel.SubscribeFormCommand.CanExecute)
                .CombineLatest(this.WhenAnyObservable(x => x.ViewModel.ShowSubscribeFormCommand.CanExecute),
                    (a, b) => !a && !b)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(isVisible => SubscribedMenuItem.IsVisible = isVisible)
                .DisposeWith(disposables);

            /* Form Status Banner */
            // The banner colour follows the current status label's Color, and Switch moves to a new
            // label when one is set. With no label the banner becomes transparent.
            this.WhenAnyValue(x => x.ViewModel.CurrentFormStatusLabel)
                .Select(formStatusLabelVM => formStatusLabelVM?.WhenAnyValue(vm => vm.Color) ?? Observable.Return(System.Drawing.Color.Transparent))
                .Switch()
                .Select(color => (Color)color)
                .BindTo(this, v => v.Banner.BackgroundColor)
                .DisposeWith(disposables);

            // The banner text follows the Title of the current label in the same way; with no
            // label it is set to null.
            this.WhenAnyValue(x => x.ViewModel.CurrentFormStatusLabel)
                .Select(formStatusLabelVM => formStatusLabelVM?.WhenAnyValue(vm => vm.Title) ?? Observable.Return<string>(null))
                .Switch()
                .BindTo(this, v => v.Banner.Text)
                .DisposeWith(disposables);

            // Tapping the banner runs the status history command.
            this.OneWayBind(ViewModel, viewModel => viewModel.ShowFormStatusHistoryCommand, view => view.Banner.Command)
                .DisposeWith(disposables);

            /* Data Capture FormViewerControl */
            this.WhenAnyValue(x => x.ViewModel.FormViewerControlViewModel)
                .Subscribe(controlVM =>
                {
                    if (controlVM is null)
                    {
                        // A null control view model clears the displayed content and releases the
                        // stored view reference.
                        ContainerView.Content = null;
                        SwapFormViewerControlReference(null);
                        return;
                    }
                    
                    // An existing inline view is kept and given the new view model. An external
                    // view builds its web view for the view model it was first given, so every
                    // external view model gets a new view.
                    if (controlVM is InlineEditorFormViewerControlViewModel && _formViewerControlView is InlineEditorFormViewerControlContentView)
                    {
                        // The view is kept, so its interaction handler stays attached and only the
                        // binding context changes.
                        _formViewerControlView.BindingContext = controlVM;
                        return;
                    }
                    // Any control view model that is neither external nor inline falls through
                    // every branch and leaves the shown view unchanged.
                    if(controlVM is ExternalEditorFormViewerControlViewModel externalEditorFormViewerControlViewModel)
                    {
                        var externalEditorFormViewerControl = ExternalEditorFormViewerControlContentViewFactory();
                        // The handler is attached before the swap, because the swap only detaches
                        // the handler from the outgoing view.
                        externalEditorFormViewerControl.IsInteractedWith += ControlOnIsInteractedWith;
                        // The outgoing view is disposed and unhooked before the new view takes its
                        // place in the container.
                        SwapFormViewerControlReference(externalEditorFormViewerControl);
                        ContainerView.Content = externalEditorFormViewerControl;
                        // The binding context is set last, after the view is in the container.
                        externalEditorFormViewerControl.BindingContext = externalEditorFormViewerControlViewModel;
                        return;
                    }
                    
                    // This branch is reached when an inline view model arrives while an external
                    // view or no view is shown.
                    if(controlVM is InlineEditorFormViewerControlViewModel inlineEditorFormViewerControlViewModel && !(_formViewerControlView is InlineEditorFormViewerControlContentView))
                    {
                        var inlineEditorFormViewerControl = InlineEditorFormViewerControlContentViewFactory();
                        inlineEditorFormViewerControl.IsInteractedWith += ControlOnIsInteractedWith;
                        SwapFormViewerControlReference(inlineEditorFormViewerControl);
                        ContainerView.Content = inlineEditorFormViewerControl;
                        inlineEditorFormViewerControl.BindingContext = inlineEditorFormViewerControlViewModel;
                    }
                    
                }).DisposeWith(disposables);
            
            /* Percentage Complete Progress Bar */
            var incompleteProgressBackgroundColor = Application.Current.FromResources<Color>("PercentageCompleteProgressBarBackgroundColor");
            // The four colours are read from application resources once per InitUi call. They
            // style the label's background and text in the complete state and the incomplete
            // state.
            var completeProgressBackgroundColor = Application.Current.FromResources<Color>("PercentageCompleteProgressBarGradientEndColor");
            var incompleteProgressTextColor = Application.Current.FromResources<Color>("PercentageCompleteProgressBarTextColor");
            var completeProgressTextColor = Application.Current.FromResources<Color>("PercentageCompleteProgressBarAlternativeTextColor");
            // A null percentage is ignored, leaving the bar's opacity, colours and fill as they
            // were.
            this.WhenAnyValue(x => x.ViewModel.PercentageComplete).Subscribe(progress =>
            {
                if (!progress.HasValue)
                {
                    return;
                }

                var containerView = PercentageCompleteProgressBarContainer;
                var label = PercentageCompleteProgressBar.LabelView as Label;
                // Any value of 100 or more uses the complete colours; anything below uses the
                // incomplete ones.
                if (progress.Value >= 100)
                {
                    (PercentageCompleteProgressBar.LabelView.Parent as Xamarin.Forms.View).BackgroundColor = completeProgressBackgroundColor;
                    label.TextColor = completeProgressTextColor;
                }
                else
                {
                    (PercentageCompleteProgressBar.LabelView.Parent as Xamarin.Forms.View).BackgroundColor = incompleteProgressBackgroundColor;
                    label.TextColor = incompleteProgressTextColor;
                }
                
                // Both container animations are aborted so that each update restarts the hold and
                // fade-out timing from zero.
                containerView.AbortAnimation(_percentageCompleteContainerFadeOutAnimationId);
                containerView.AbortAnimation(_percentageCompleteContainerFadeInAnimationId);
                
                // Length of the fade-in: 1 ms when the bar is already fully shown, 50 ms
                // when it is partly faded, and 250 ms when it is fully hidden.
                var timeoutMultiplier = containerView.Opacity >= 1d ? 1 : (containerView.Opacity > 0 ? 50 : 250);
                int fadeInDuration = timeoutMultiplier;
                // The fade-out always takes 250 ms, whatever the fade-in length.
                int fadeOutDuration = 250;
                
                var showingDuration = _percentageCompleteShowingDuration.TotalMilliseconds;
                // With a 4000 ms hold, this gives 4000 / 4250 ≈ 0.941. The full animation lasts
                // 4250 ms: opacity stays unchanged for the first 94.1% and then goes from 1 to 0
                // over the last 250 ms.
                var fadeInOutKeyFrame = showingDuration / (showingDuration + fadeOutDuration);
                
                // This animation starts at once, alongside any fade-in. Its first segment is a
                // no-op, so it only holds the bar before fading it.
                containerView.Animate(_percentageCompleteContainerFadeOutAnimationId, new Animation
                {
                    { 0, fadeInOutKeyFrame, new Animation(v => { }, 0, 1) },
                    { fadeInOutKeyFrame, 1, new Animation(v => containerView.Opacity = v, 1, 0) },
                }, rate: 16, length: (uint) (showingDuration + fadeOutDuration));
                
                // The bar is already fully shown, so no fade-in is needed and only the fill is
                // animated, over 500 ms.
                if (containerView.Opacity == 1d)
                {
                    var progressBar = PercentageCompleteProgressBar;
                    progressBar.AbortAnimation(_percentageCompleteProgressAnimationId);
                    // The fill animates from the bar's current Percentage to progress.Value / 100,
                    // so a value of 100 ends at 1.
                    progressBar.Animate(_percentageCompleteProgressAnimationId, new Animation(p => progressBar.Percentage = (float)p, progressBar.Percentage, progress.Value / 100),
                        rate: 16, length: 500, easing: Easing.SinIn);
                    return;
                }

                // The fade-in runs from the current opacity to 1 over fadeInDuration milliseconds,
                // setting opacity on each tick.
                containerView.Animate(_percentageCompleteContainerFadeInAnimationId, new Animation(v =>
                {
                    containerView.Opacity = v;

                    var progressBar = PercentageCompleteProgressBar;
                    // The fill starts only once opacity passes 0.8. The running check stops it
                    // from restarting on every later tick, and it fills over 250 ms with no
                    // easing.
                    if (v > 0.8 && !progressBar.AnimationIsRunning(_percentageCompleteProgressAnimationId))
                    {
                        progressBar.AbortAnimation(_percentageCompleteProgressAnimationId);
                        progressBar.Animate(_percentageCompleteProgressAnimationId, new Animation(p => progressBar.Percentage = (float)p , progressBar.Percentage, progress.Value / 100),
                            rate: 16, length: 250);
                    }
                }, containerView.Opacity, 1), rate: 16, length: (uint)fadeInDuration);
            }).DisposeWith(disposables);
        }
        
        #endregion

        #region Private

        /// <summary>
        /// A null control simply clears the field after releasing the old view. The caller must
        /// attach the handler to a new view itself.
        /// </summary>
        private void SwapFormViewerControlReference(Xamarin.Forms.View control)
        {
            (_formViewerControlView as IDisposable)?.Dispose();
            if (_formViewerControlView is IFormViewerControlView controlView)
            {
                controlView.IsInteractedWith -= ControlOnIsInteractedWith;
            }
            _formViewerControlView = control;
        }

        /// <summary>
        /// Any interaction with the editor hides the progress bar, fading it out over 100 ms from
        /// its current opacity.
        /// </summary>
        private void ControlOnIsInteractedWith(object sender, EventArgs e)
        {
            var containerView = PercentageCompleteProgressBarContainer;
            containerView.AbortAnimation(_percentageCompleteContainerFadeOutAnimationId);
            // Using the fade-out name replaces the pending hold and fade-out started by the last
            // progress update, so the next update aborts this fade too. Any running fade-in is not
            // aborted.
            containerView.Animate(_percentageCompleteContainerFadeOutAnimationId, new Animation(v => containerView.Opacity = v, containerView.Opacity, 0), rate: 16, length: 100);
        }

        #endregion
    }
}
