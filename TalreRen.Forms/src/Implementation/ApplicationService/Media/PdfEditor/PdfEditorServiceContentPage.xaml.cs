/*
 * Runs a PDF editor service as a page built around a Syncfusion PDF viewer, forwarding edit
 * requests to a view model that wraps the viewer. InitUi wires the viewer's annotation events, a
 * color picker and two sliders into the view model, and fills the view model's annotation tool
 * groups from the delegate's tool streams. It also keeps the bottom-sheet toolbar's expansion and
 * the view model's ToolbarMode in step in both directions. All of these subscriptions end when the
 * disposables passed to InitUi are disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ColorPicker.BaseClasses.ColorPickerEventArgs;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using ReactiveUI;
using TalreRen.Forms.Extensions;
using TalreRen.Forms.View.Base;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor
{
    public partial class PdfEditorServiceContentPage : BaseContentPage<PdfEditorServiceViewModel>, global::ApplicationService.Contract.Media.IPdfEditorService
    {
        /// <summary>
        /// InitializeComponent must run before CustomizePdfViewer and the view model are created,
        /// because it assigns the XAML-named PdfViewer field that both of them use. Only the logger
        /// and file service are asserted here.
        /// </summary>
        public PdfEditorServiceContentPage(
            ILogger logger,
            global::ApplicationService.Contract.File.IFileService fileService,
            IPdfEditorServiceDelegate pdfEditorServiceDelegate)
        {
            logger.AssertNotNull(nameof(logger));
            fileService.AssertNotNull(nameof(fileService));

            _logger = logger;

            _pdfEditorServiceDelegate = pdfEditorServiceDelegate;

            InitializeComponent();

            CustomizePdfViewer();

            ViewModel = new PdfEditorServiceViewModel(_pdfEditorServiceDelegate, fileService, PdfViewer);

            BindingContext = ViewModel;
        }

        #region PdfEditorService

        /// <summary>
        /// Answers true for every path without looking at the file.
        /// </summary>
        public Task<bool> CanEditAsync(string pdfFilePath)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// The returned task completes when the view model finishes or cancels the edit. See
        /// CancelEditingTask in OnBackButtonPressed.
        /// </summary>
        public Task<global::ApplicationService.Contract.File.ITempFile> EditAsync(global::ApplicationService.Contract.Media.PdfDocumentEditingConfiguration configuration)
        {
            return ViewModel.EditAsync(configuration);
        }

        #endregion
        
        /// <summary>
        /// Every subscription is tied to the given disposables, so they all stop together when the
        /// page's UI lifetime ends.
        /// </summary>
        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            // CombineLatest emits only after all four sources have produced a value. The Where
            // filter lets tool lists that change while the sheet is expanded reach AnnotationTools
            // only once it collapses, when the latest values are re-emitted.
            this.WhenAnyValue(x => x.ToolbarBottomSheetView.IsExpanded)
                .CombineLatest(_pdfEditorServiceDelegate.ObserveAllowedAnnotationTools(),
                    _pdfEditorServiceDelegate.ObserveLastUsedAnnotationTools(),
                    _pdfEditorServiceDelegate.ObserveSuggestedAnnotationTools(),
                    (x, allowedAnnotationTools, lastUsedAnnotationTools, suggestedAnnotationTools) => new
                        { Expanded = x, AllowedAnnotationTools = allowedAnnotationTools, LastUsedAnnotationTools = lastUsedAnnotationTools, SuggestedAnnotationTools = suggestedAnnotationTools })
                .Where(x => !x.Expanded)
                .Select(x =>
                    GetCategories(x.AllowedAnnotationTools, x.LastUsedAnnotationTools, x.SuggestedAnnotationTools))
                .ObserveOn(RxApp.MainThreadScheduler)
                .BindTo(this, t => t.ViewModel.AnnotationTools)
                .DisposeWith(disposables);

            // Viewer events are moved to the main thread before the view model handles them.
            PdfViewer.OnAnnotationSelectionChanged()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(ViewModel.OnAnnotationSelectionChanged)
                .DisposeWith(disposables);

            PdfViewer.OnAnnotationModeChanged()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(ViewModel.OnAnnotationModeChanged)
                .DisposeWith(disposables);

            // The picker gives color channels as fractions from 0 to 1, which are scaled to 0–255
            // and truncated. For example, 0.5 becomes 127 and 1.0 becomes 255.
            Observable.FromEventPattern<EventHandler<ColorPicker.BaseClasses.ColorPickerEventArgs.ColorChangedEventArgs>, ColorChangedEventArgs>(
                    h => ColorCircle.SelectedColorChanged += h,
                    h => ColorCircle.SelectedColorChanged -= h)
                .Select(x =>
                {
                    var color = x.EventArgs.NewColor;
                    return System.Drawing.Color.FromArgb((int)(color.A * 255d), (int)(color.R * 255d), (int)(color.G * 255d), (int)(color.B * 255d));
                })
                .Subscribe(ViewModel.OnAnnotationStrokeColorValueChanged)
                .DisposeWith(disposables);

            
            // Each thickness change is forwarded, including repeats. The text size stream below
            // drops consecutive duplicates.
            Observable.FromEventPattern<EventHandler<Xamarin.Forms.ValueChangedEventArgs>, Xamarin.Forms.ValueChangedEventArgs>(
                    h => ThicknessSlider.ValueChanged += h,
                    h => ThicknessSlider.ValueChanged -= h)
                .Select(x => x.EventArgs.NewValue)
                .Subscribe(ViewModel.OnAnnotationStrokeThicknessValueChanged)
                .DisposeWith(disposables);

            Observable.FromEventPattern<EventHandler<Xamarin.Forms.ValueChangedEventArgs>, Xamarin.Forms.ValueChangedEventArgs>(
                    h => TextSizeSlider.ValueChanged += h,
                    h => TextSizeSlider.ValueChanged -= h)
                .Select(x => x.EventArgs.NewValue)
                .DistinctUntilChanged()
                .Subscribe(ViewModel.OnAnnotationTextSizeValueChanged)
                .DisposeWith(disposables);

            // Maps the view model's mode to the sheet. Only AnnotationToolSelection expands it,
            // and every other mode collapses it.
            this.WhenAnyValue(x => x.ViewModel.ToolbarMode)
                .Subscribe(toolbarMode =>
                {
                    ToolbarBottomSheetView.IsExpanded = toolbarMode switch
                    {
                        ToolbarMode.DocumentBrowsing => false,
                        ToolbarMode.AnnotationToolSelection => true,
                        ToolbarMode.AnnotationInProgress => false,
                        ToolbarMode.AnnotationSelected => false,
                        _ => false
                    };
                })
                .DisposeWith(disposables);

            // Choosing a different tool collapses the sheet. Because of DistinctUntilChanged,
            // choosing the same tool again does nothing. WhenAnyValue also emits the starting
            // value, so the sheet collapses once when this is set up.
            this.WhenAnyValue(x => x.ViewModel.CurrentAnnotationTool.AnnotationTool).DistinctUntilChanged()
                .Subscribe(_ =>
                {
                    ToolbarBottomSheetView.IsExpanded = false;
                })
                .DisposeWith(disposables);

            // This is the reverse of the mode-to-sheet mapping. Expanding while in
            // DocumentBrowsing switches to AnnotationToolSelection, and collapsing while in
            // AnnotationToolSelection returns to DocumentBrowsing. Other modes are left alone.
            // After a switch, the mode subscription writes back the same IsExpanded value, so the
            // loop does not repeat.
            this.WhenAnyValue(x => x.ToolbarBottomSheetView.IsExpanded)
                .Subscribe(toolbarExpanded =>
                {
                    var toolbarMode = ViewModel.ToolbarMode;

                    if (toolbarMode == ToolbarMode.DocumentBrowsing && toolbarExpanded)
                    {
                        ViewModel.ToolbarMode = ToolbarMode.AnnotationToolSelection;
                    }

                    if (toolbarMode == ToolbarMode.AnnotationToolSelection && !toolbarExpanded)
                    {
                        ViewModel.ToolbarMode = ToolbarMode.DocumentBrowsing;
                    }
                })
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms the back press was handled, so the page is not popped
        /// here. Cancelling the edit is left to the view model.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel.CancelEditingTask();

            return true;
        }

        #region Content Page

        /// <summary>
        /// The handler is attached on each appearance and detached on each disappearance, so
        /// repeated visits never attach it twice.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            PdfViewer.DocumentLoaded += PdfViewerOnDocumentLoaded;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            PdfViewer.DocumentLoaded -= PdfViewerOnDocumentLoaded;
        }

        #endregion

        /// <summary>
        /// Only logs. Nothing else depends on the document having loaded.
        /// </summary>
        void PdfViewerOnDocumentLoaded(object sender, EventArgs args)
        {
            _logger.Debug("Document Loaded");
        }

        /// <summary>
        /// The viewer's own annotation toolbar is turned off. Tool choice goes through the
        /// bottom-sheet toolbar bound to AnnotationTools.
        /// </summary>
        void CustomizePdfViewer()
        {
            PdfViewer.DisableAnnotationToolbar();
        }
        
        /// <summary>
        /// Builds the toolbar groups in a fixed order: last used, then suggested, then one group
        /// per category of allowed tools. Last-used and suggested tools are kept only if they are
        /// also allowed, and a list that ends up empty adds no group. For example, with allowed
        /// {Ink, TextHighlight} and last used {ShapeCircle, Ink}, the last-used group holds only
        /// Ink. With no allowed tools, all three parts are empty and the result is empty.
        /// </summary>
        IEnumerable<IGrouping<PdfAnnotationCategory, PdfAnnotationTool>> GetCategories(IEnumerable<AnnotationTool> allowedAnnotationTools, IEnumerable<AnnotationTool> lastUsedAnnotationTools, IEnumerable<AnnotationTool> suggestedAnnotationTools)
        {
            // The set gives constant-time membership checks when filtering the last-used and
            // suggested lists.
            var allowedAnnotationToolsHashSet = new HashSet<AnnotationTool>(allowedAnnotationTools);
            
            var result = new List<IGrouping<PdfAnnotationCategory, PdfAnnotationTool>>();

            // Last used ------------------------------------------------------------------------

            var lastUsedAnnotationToolsList = lastUsedAnnotationTools
                .Where(allowedAnnotationToolsHashSet.Contains)
                .Select(PdfAnnotationTool.FromAnnotationToolEnum)
                .ToList();

            // Skipping empty lists means no group appears with a header and nothing under it.
            if (lastUsedAnnotationToolsList.Any())
            {
                var category = new PdfAnnotationCategory
                {
                    Icon = global::Presentation.Icon.MaterialDesignIconsHelper.FromCode("mdi-history", true),
                    Title = global::Presentation.Resources.i18n.Strings.PdfEditorToolbarLastUsedToolsCategoryTitle
                };

                result.Add(new Grouping<PdfAnnotationCategory, PdfAnnotationTool>
                {
                    Key = category, Values = lastUsedAnnotationToolsList
                });
            }

            // Suggested ------------------------------------------------------------------------

            var suggestedAnnotationToolsList = suggestedAnnotationTools
                .Where(allowedAnnotationToolsHashSet.Contains)
                .Select(PdfAnnotationTool.FromAnnotationToolEnum)
                .ToList();

            // The suggested group follows the same rule as the last-used group above.
            if (suggestedAnnotationToolsList.Any())
            {
                var category = new PdfAnnotationCategory
                {
                    Icon = global::Presentation.Icon.MaterialDesignIconsHelper.FromCode("mdi-star-shooting-outline", true),
                    Title = global::Presentation.Resources.i18n.Strings.PdfEditorToolbarSuggestedToolsCategoryTitle
                };

                result.Add(new Grouping<PdfAnnotationCategory, PdfAnnotationTool>
                {
                    Key = category, Values = suggestedAnnotationToolsList
                });
            }

            // Allowed --------------------------------------------------------------------------

            if (allowedAnnotationTools.Any())
            {
                // Each category object is created once per call. GroupBy compares keys by the
                // category instance, so every tool returning the same instance falls into one
                // group.
                var textPdfToolCategory = new PdfAnnotationCategory
                {
                    Icon = global::Presentation.Icon.MaterialDesignIconsHelper.FromCode("mdi-format-text", true),
                    Title = global::Presentation.Resources.i18n.Strings.PdfEditorToolbarAnnotationToolTextCategoryTitle
                };

                var shapePdfToolCategory = new PdfAnnotationCategory
                {
                    Icon = global::Presentation.Icon.MaterialDesignIconsHelper.FromCode("mdi-shape-outline", true),
                    Title = global::Presentation.Resources.i18n.Strings.PdfEditorToolbarAnnotationToolShapeCategoryTitle
                };

                var inkPdfToolCategory = new PdfAnnotationCategory
                {
                    Icon = global::Presentation.Icon.MaterialDesignIconsHelper.FromCode("mdi-fountain-pen-tip", true),
                    Title = global::Presentation.Resources.i18n.Strings.PdfEditorToolbarAnnotationToolInkCategoryTitle
                };

                var otherPdfToolCategory = new PdfAnnotationCategory
                {
                    Icon = global::Presentation.Icon.MaterialDesignIconsHelper.FromCode("mdi-toolbox-outline", true),
                    Title = global::Presentation.Resources.i18n.Strings.PdfEditorToolbarAnnotationToolMiscellaneousCategoryTitle
                };

                // Groups appear in the order their first tool appears in the allowed list. For
                // example, allowed [Ink, TextHighlight, InkEraser] gives an ink group (Ink,
                // InkEraser) followed by a text group.
                var allowedAnnotationToolCategories = allowedAnnotationTools
                    .Select(PdfAnnotationTool.FromAnnotationToolEnum)
                    .GroupBy(t =>
                    {
                        // Text markup tools go to text, geometric tools to shape, and drawing and
                        // erasing to ink. Anything else falls to the miscellaneous category.
                        switch (t.AnnotationTool)
                        {
                            case AnnotationTool.TextHighlight:
                                return textPdfToolCategory;
                            case AnnotationTool.TextUnderline:
                                return textPdfToolCategory;
                            case AnnotationTool.TextStrikeThrough:
                                return textPdfToolCategory;
                            case AnnotationTool.TextSquiggle:
                                return textPdfToolCategory;

                            case AnnotationTool.ShapeRectangle:
                                return shapePdfToolCategory;
                            case AnnotationTool.ShapeCircle:
                                return shapePdfToolCategory;
                            case AnnotationTool.ShapeLine:
                                return shapePdfToolCategory;
                            case AnnotationTool.ShapeArrow:
                                return shapePdfToolCategory;
                            case AnnotationTool.ShapePolygon:
                                return shapePdfToolCategory;
                            case AnnotationTool.ShapeCloud:
                                return shapePdfToolCategory;
                            case AnnotationTool.ShapePolyline:
                                return shapePdfToolCategory;

                            case AnnotationTool.Ink:
                                return inkPdfToolCategory;
                            case AnnotationTool.InkEraser:
                                return inkPdfToolCategory;

                            // These cases give the same result as the default branch.
                            case AnnotationTool.FreeText:
                                return otherPdfToolCategory;
                            case AnnotationTool.Popup:
                                return otherPdfToolCategory;
                            case AnnotationTool.Signature:
                                return otherPdfToolCategory;

                            default:
                                return otherPdfToolCategory;
                        }
                    })
                    .ToList();

                result.AddRange(allowedAnnotationToolCategories);
            }

            return result;
        }

        
        /// <summary>
        /// Used only to log document loading.
        /// </summary>
        readonly ILogger _logger;
        /// <summary>
        /// Source of the allowed, last-used and suggested tool streams. It is also passed to the
        /// view model.
        /// </summary>
        readonly IPdfEditorServiceDelegate _pdfEditorServiceDelegate;
    }
}
