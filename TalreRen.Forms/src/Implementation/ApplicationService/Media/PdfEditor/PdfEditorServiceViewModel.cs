/*
 * Lets the user annotate a PDF inside an SfPdfViewer and hands the saved result back as a
 * temporary file. EditAsync loads the document and returns a task backed by a
 * TaskCompletionSource; that task stays pending until SaveDocument completes it with a file, an
 * exception or a cancellation, or until CancelEditingTask cancels it. ToolbarMode is the shared
 * state that enables or disables the commands. The internal handlers take selection, mode and
 * value changes and keep SelectedAnnotation, CurrentAnnotationTool and the three Current… values
 * in step. Per-tool defaults are read from and stored through the delegate, then written into the
 * viewer's AnnotationSettings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Expressions;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using Common.Extension;
using ReactiveUI;
using Syncfusion.SfPdfViewer.XForms;
using System.Reactive;
using System.Reactive.Linq;
using TalreRen.Forms.Extensions;
using ReactiveUI.Fody.Helpers;
using Xamarin.Forms;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor
{
    public class PdfEditorServiceViewModel : ReactiveObject
    {
        /// <summary>
        /// Completion source of the pending EditAsync call. It is replaced on every EditAsync call,
        /// completed by SaveDocument, and set to null by CancelEditingTask.
        /// </summary>
        private TaskCompletionSource<ITempFile>? _pdfDocumentTaskCompletionSource;
        private readonly IFileService _fileService;
        private readonly SfPdfViewer _pdfViewer;
        private readonly IPdfEditorServiceDelegate _pdfEditorServiceDelegate;

        [Reactive] public string Title { get; private set; }
        [Reactive] public ToolbarMode ToolbarMode { get; internal set; }
        [Reactive] public IEnumerable<IGrouping<PdfAnnotationCategory, PdfAnnotationTool>>? AnnotationTools { get; internal set; }
        [Reactive] public PdfAnnotationTool? CurrentAnnotationTool { get; internal set; }
        [Reactive] public IAnnotation? SelectedAnnotation { get; private set; }
        /// <summary>
        /// Null means the current tool or selected annotation has no such value. For example, a
        /// text markup tool has a color but no thickness. All three values are cleared together at
        /// the start of UpdateAnnotationTool.
        /// </summary>
        [Reactive] public System.Drawing.Color? CurrentAnnotationToolColor { get; private set; }
        [Reactive] public double? CurrentAnnotationToolThickness { get; private set; }
        [Reactive] public double? CurrentAnnotationToolTextSize { get; private set; }
        public ReactiveCommand<Unit, Unit> PickAnnotationToolCommand { get; }
        public ReactiveCommand<Unit, Unit> ApplyAnnotationCommand { get; }
        public ReactiveCommand<Unit, Unit> DeleteAnnotationCommand { get; }
        public ReactiveCommand<Unit, Unit> EditAnnotationCommand { get; }
        public ReactiveCommand<Unit, Unit> CustomizeAnnotationToolCommand { get; }
        public ReactiveCommand<PdfAnnotationTool, Unit> SelectAnnotationToolCommand { get; }
        public ReactiveCommand<Unit, Unit> UndoCommand { get; }
        public ReactiveCommand<Unit, Unit> RedoCommand { get; }
        public ReactiveCommand<Unit, Unit> SaveDocumentCommand { get; }
        public ReactiveCommand<Unit, Unit> CancelCommand { get; }

        public PdfEditorServiceViewModel(IPdfEditorServiceDelegate pdfEditorServiceDelegate, IFileService fileService, SfPdfViewer pdfViewer)
        {
            pdfEditorServiceDelegate.AssertNotNull(nameof(pdfEditorServiceDelegate));
            fileService.AssertNotNull(nameof(fileService));
            pdfViewer.AssertNotNull(nameof(pdfViewer));
            
            _fileService = fileService;
            _pdfViewer = pdfViewer;
            _pdfEditorServiceDelegate = pdfEditorServiceDelegate;
            
            // Picking a tool is only possible while browsing. Applying needs an annotation in
            // progress, and deleting needs a selected annotation. Editing depends only on the type
            // of the selected annotation, not on the mode.
            PickAnnotationToolCommand = ReactiveCommand.Create(() => { ToolbarMode = ToolbarMode.AnnotationToolSelection; }, this.WhenAnyValue(x => x.ToolbarMode).Select(m => m == ToolbarMode.DocumentBrowsing));
            ApplyAnnotationCommand = ReactiveCommand.Create(ApplyAnnotation, this.WhenAnyValue(x => x.ToolbarMode).Select(m => m == ToolbarMode.AnnotationInProgress));
            EditAnnotationCommand = ReactiveCommand.Create(() => { EditAnnotation(SelectedAnnotation); }, this.WhenAnyValue(x => x.SelectedAnnotation).Select(CanEditAnnotation));
            DeleteAnnotationCommand = ReactiveCommand.Create(DeleteAnnotation, this.WhenAnyValue(x => x.ToolbarMode).Select(m => m == ToolbarMode.AnnotationSelected));
            // No canExecute observable is given, so a tool can be selected in any toolbar mode.
            SelectAnnotationToolCommand = ReactiveCommand.Create<PdfAnnotationTool>(OnAnnotationToolSelected);
            // Undo and redo need both the viewer's can-undo (or can-redo) signal and browsing
            // mode. CombineLatest emits only after both sources have produced a value.
            UndoCommand = ReactiveCommand.Create(_pdfViewer.PerformUndo, _pdfViewer.OnCanUndoChanged().CombineLatest(this.WhenAnyValue(x => x.ToolbarMode)).Select(x => x.Item1 && x.Item2 == ToolbarMode.DocumentBrowsing));
            RedoCommand = ReactiveCommand.Create(_pdfViewer.PerformRedo, _pdfViewer.OnCanRedoChanged().CombineLatest(this.WhenAnyValue(x => x.ToolbarMode)).Select(x => x.Item1 && x.Item2 == ToolbarMode.DocumentBrowsing));
            // Save and cancel have no canExecute condition and are always enabled.
            SaveDocumentCommand = ReactiveCommand.Create(SaveDocument);
            CancelCommand = ReactiveCommand.Create(CancelEditingTask);
        }

        /// <summary>
        /// Starts a new edit session and returns a task that finishes only when the document is
        /// saved or the edit is cancelled.
        /// </summary>
        public Task<ITempFile?> EditAsync(PdfDocumentEditingConfiguration configuration)
        {
            // A previous unfinished session is cancelled so that its caller is not left awaiting
            // forever.
            _pdfDocumentTaskCompletionSource?.TrySetCanceled();
            
            if (_pdfViewer is null)
            {
                // The failure is reported through the returned task instead of being thrown, so
                // callers handle every failure by awaiting.
                return Task.FromException<ITempFile?>(new Exception("Pdf viewer control not initialized"));
            }
            
            _pdfDocumentTaskCompletionSource = new TaskCompletionSource<ITempFile?>();
            Title = configuration.Title;
            
            try
            {
                // A null FilePath or an unreadable file throws here. The catch puts that exception
                // into the returned task, which is already faulted when the caller gets it.
                _pdfViewer.LoadDocument(File.OpenRead(configuration.FilePath!));
            }
            catch (Exception e)
            {
                _pdfDocumentTaskCompletionSource.TrySetException(e);
            }

            return _pdfDocumentTaskCompletionSource.Task;
        }

        /// <summary>
        /// Ends the ink session with true, then resets the tool to Unknown. The reset sets the
        /// viewer mode to None and clears the Current… values.
        /// </summary>
        private void ApplyAnnotation()
        {
            _pdfViewer.EndInkSession(true);
            UpdateAnnotationTool(AnnotationTool.Unknown);
            ToolbarMode = ToolbarMode.DocumentBrowsing;
        }
        
        /// <summary>
        /// Resetting the tool must come before SelectedAnnotation is cleared. UpdateAnnotationTool
        /// deselects the annotation in the viewer only while SelectedAnnotation still refers to it.
        /// </summary>
        private void DeleteAnnotation()
        {
            if (SelectedAnnotation is null) return;
            
            UpdateAnnotationTool(AnnotationTool.Unknown);
            _pdfViewer.RemoveAnnotation(SelectedAnnotation);
            SelectedAnnotation = null;
            ToolbarMode = ToolbarMode.DocumentBrowsing;
        }

        /// <summary>
        /// Only free-text and popup annotations can be edited, which matches the two cases in
        /// EditAnnotation. Null gives false.
        /// </summary>
        private bool CanEditAnnotation(IAnnotation? annotation)
        {
            return annotation switch
            {
                FreeTextAnnotation _ => true,
                PopupAnnotation _ => true,
                _ => false
            };
        }
        
        /// <summary>
        /// Annotations of any other type, and null, are ignored. The viewer edit calls are made
        /// without passing the annotation.
        /// </summary>
        private void EditAnnotation(IAnnotation? annotation)
        {
            switch (annotation)
            {
                case FreeTextAnnotation _:
                    _pdfViewer.EditFreeTextAnnotation();
                    break;
                case PopupAnnotation _:
                    _pdfViewer.EditPopupAnnotationText();
                    break;
            }
        }
        
        /// <summary>
        /// The three value-changed handlers share one shape. They do nothing unless an annotation
        /// is selected or in progress. If an annotation is selected, the value goes straight onto
        /// that annotation and the handler stops. Otherwise the value becomes the stored default
        /// for the current tool.
        /// </summary>
        internal void OnAnnotationStrokeColorValueChanged(System.Drawing.Color color)
        {
            if (ToolbarMode is not (ToolbarMode.AnnotationSelected or ToolbarMode.AnnotationInProgress))
            {
                return;
            }

            CurrentAnnotationToolColor = color;
            
            if (SelectedAnnotation is not null)
            {
                // Each annotation type names its color differently. Shapes use StrokeColor, free
                // text uses TextColor, and the rest use Color. Types not listed keep their color.
                switch (SelectedAnnotation)
                {
                    case InkAnnotation annotation:
                        annotation.Settings.Color = color;
                        break;
                    case ShapeAnnotation annotation:
                        annotation.Settings.StrokeColor = color;
                        break;
                    case FreeTextAnnotation annotation:
                        annotation.Settings.TextColor = color;
                        break;
                    case HandwrittenSignature annotation:
                        annotation.Settings.Color = color;
                        break;
                    case PopupAnnotation annotation:
                        annotation.Settings.Color = color;
                        break;
                }
                return;
            }
            
            if (CurrentAnnotationTool is null)
            {
                return;
            }
            
            var annotationTool = CurrentAnnotationTool.AnnotationTool;
            var previousSettings = _pdfEditorServiceDelegate.GetSettings(annotationTool);
            // Only the color is replaced; thickness and text size come from the stored settings.
            // For example, stored (red, 2, 12) with blue picked becomes (blue, 2, 12).
            var newSettings = new AnnotationToolSettings(color, previousSettings.Thickness, previousSettings.TextSize);
            _pdfEditorServiceDelegate.OnSettingsChanged(annotationTool, newSettings);
            // This call may set CurrentAnnotationToolColor back to null when the tool has no color
            // slot in the viewer, such as InkEraser.
            UpdatePdfAnnotationToolSettings(annotationTool, newSettings);
        }

        internal void OnAnnotationStrokeThicknessValueChanged(double thickness)
        {
            if (ToolbarMode is not (ToolbarMode.AnnotationSelected or ToolbarMode.AnnotationInProgress))
            {
                return;
            }

            CurrentAnnotationToolThickness = thickness;
            
            if (SelectedAnnotation is not null)
            {
                // The value is converted to float before it is written onto the annotation's
                // settings. For example, 2.5 converts exactly.
                var newThickness = (float)thickness;
                
                // Only ink, shape and handwritten signature annotations have a thickness here;
                // free-text and popup annotations are left unchanged.
                switch (SelectedAnnotation)
                {
                    case InkAnnotation annotation:
                        annotation.Settings.Thickness = newThickness;
                        break;
                    case ShapeAnnotation annotation:
                        annotation.Settings.Thickness = newThickness;
                        break;
                    case HandwrittenSignature annotation:
                        annotation.Settings.Thickness = newThickness;
                        break;
                }
                return;
            }
            
            if (CurrentAnnotationTool is null)
            {
                return;
            }
            var annotationTool = CurrentAnnotationTool.AnnotationTool;
            var previousSettings = _pdfEditorServiceDelegate.GetSettings(annotationTool);
            // Only the thickness is replaced. For example, stored (red, 2, 12) with thickness 4
            // becomes (red, 4, 12).
            var newSettings = new AnnotationToolSettings(previousSettings.Color, thickness, previousSettings.TextSize);
            _pdfEditorServiceDelegate.OnSettingsChanged(annotationTool, newSettings);
            UpdatePdfAnnotationToolSettings(annotationTool, newSettings);
        }
        
        internal void OnAnnotationTextSizeValueChanged(double textSize)
        {
            if (ToolbarMode is not (ToolbarMode.AnnotationSelected or ToolbarMode.AnnotationInProgress))
            {
                return;
            }

            CurrentAnnotationToolTextSize = textSize;
            
            if (SelectedAnnotation is not null)
            {
                var newTextSize = (float)textSize;
                
                // Free text is the only annotation type here that carries a text size.
                switch (SelectedAnnotation)
                {
                    case FreeTextAnnotation annotation:
                        annotation.Settings.TextSize = newTextSize;
                        break;
                }
                return;
            }
            
            if (CurrentAnnotationTool is null)
            {
                return;
            }
            var annotationTool = CurrentAnnotationTool.AnnotationTool;
            var previousSettings = _pdfEditorServiceDelegate.GetSettings(annotationTool);
            // Only the text size is replaced. For example, stored (red, 2, 12) with size 16
            // becomes (red, 2, 16).
            var newSettings = new AnnotationToolSettings(previousSettings.Color, previousSettings.Thickness, textSize);
            _pdfEditorServiceDelegate.OnSettingsChanged(annotationTool, newSettings);
            UpdatePdfAnnotationToolSettings(annotationTool, newSettings);
        }

        /// <summary>
        /// Switches the viewer to the chosen tool before the delegate is told about the choice.
        /// </summary>
        private void OnAnnotationToolSelected(PdfAnnotationTool annotationTool)
        {
            UpdateAnnotationTool(annotationTool.AnnotationTool);
            _pdfEditorServiceDelegate.OnPdfAnnotationToolSelected(annotationTool.AnnotationTool);
        }
        
        /// <summary>
        /// Copies the selected annotation's own color, thickness and text size into the Current…
        /// values so the toolbar shows them. A null selection returns to browsing and clears all
        /// three. CurrentAnnotationTool is left as it is.
        /// </summary>
        internal void OnAnnotationSelectionChanged(IAnnotation? annotation)
        {
            SelectedAnnotation = annotation;
            ToolbarMode = annotation is not null ? ToolbarMode.AnnotationSelected : ToolbarMode.DocumentBrowsing;

            CurrentAnnotationToolColor = annotation switch
            {
                ShapeAnnotation shapeAnnotation => shapeAnnotation.Settings.StrokeColor,
                InkAnnotation inkAnnotation => inkAnnotation.Settings.Color,
                FreeTextAnnotation freeTextAnnotation => freeTextAnnotation.Settings.TextColor,
                HandwrittenSignature handWrittenAnnotation => handWrittenAnnotation.Settings.Color,
                PopupAnnotation popupAnnotation => popupAnnotation.Settings.Color,
                _ => null
            };

            // Annotation thickness is a float and becomes a double here. For example, 2f becomes
            // 2.0, and types without a thickness give null.
            CurrentAnnotationToolThickness = annotation switch
            {
                ShapeAnnotation shapeAnnotation => shapeAnnotation.Settings.Thickness,
                InkAnnotation inkAnnotation => inkAnnotation.Settings.Thickness,
                HandwrittenSignature handWrittenAnnotation => handWrittenAnnotation.Settings.Thickness,
                _ => null
            };

            CurrentAnnotationToolTextSize = annotation switch
            {
                FreeTextAnnotation freeTextAnnotation => freeTextAnnotation.Settings.TextSize,
                _ => null
            };
        }
        
        /// <summary>
        /// Only None, FreeText and Popup are mirrored into the tool state. Every other viewer mode
        /// is ignored here.
        /// </summary>
        internal void OnAnnotationModeChanged(AnnotationMode annotationMode)
        {
            if (annotationMode == AnnotationMode.None)
            {
                UpdateAnnotationTool(AnnotationTool.Unknown);
                return;
            }

            if (annotationMode == AnnotationMode.FreeText)
            {
                UpdateAnnotationTool(AnnotationTool.FreeText);
                return;
            }

            if (annotationMode == AnnotationMode.Popup)
            {
                UpdateAnnotationTool(AnnotationTool.Popup);
            }
        }

        /// <summary>
        /// Central tool switch. It maps the tool to a viewer mode, deselects any selected
        /// annotation, applies the tool's stored settings, and sets CurrentAnnotationTool and
        /// ToolbarMode. Unknown turns annotating off.
        /// </summary>
        private void UpdateAnnotationTool(AnnotationTool annotationTool)
        {
            // These are cleared first so values from an earlier tool or selection do not linger.
            // UpdatePdfAnnotationToolSettings refills only the values the tool supports.
            CurrentAnnotationToolColor = null;
            CurrentAnnotationToolThickness = null;
            CurrentAnnotationToolTextSize = null;

            // The cloud tool reuses the viewer's Square mode and is told apart by its border
            // effect. Unknown and any unlisted tool map to None.
            var annotationMode = annotationTool switch
            {
                AnnotationTool.TextHighlight => AnnotationMode.TextHighlight,
                AnnotationTool.TextUnderline => AnnotationMode.TextUnderline,
                AnnotationTool.TextStrikeThrough => AnnotationMode.TextStrikethough,
                AnnotationTool.TextSquiggle => AnnotationMode.TextSquiggly,
                AnnotationTool.ShapeRectangle => AnnotationMode.Square,
                AnnotationTool.ShapeCircle => AnnotationMode.Circle,
                AnnotationTool.ShapeLine => AnnotationMode.Line,
                AnnotationTool.ShapeArrow => AnnotationMode.Arrow,
                AnnotationTool.ShapePolygon => AnnotationMode.Polygon,
                AnnotationTool.ShapeCloud => AnnotationMode.Square,
                AnnotationTool.ShapePolyline => AnnotationMode.Polyline,
                AnnotationTool.Ink => AnnotationMode.Ink,
                AnnotationTool.InkEraser => AnnotationMode.InkEraser,
                AnnotationTool.FreeText => AnnotationMode.FreeText,
                AnnotationTool.Popup => AnnotationMode.Popup,
                AnnotationTool.Signature => AnnotationMode.HandWrittenSignature,
                _ => AnnotationMode.None
            };

            if (SelectedAnnotation is not null)
            {
                _pdfViewer.DeselectAnnotation(SelectedAnnotation);
            }
            
            _pdfViewer.AnnotationMode = annotationMode;
            
            // Rectangle and cloud share the viewer's Rectangle settings, so the border effect is
            // set every time one of them is chosen. Picking cloud and then rectangle would
            // otherwise keep the cloudy border.
            if (annotationTool == AnnotationTool.ShapeRectangle)
            {
                _pdfViewer.AnnotationSettings.Rectangle.Settings.BorderEffect = BorderEffect.None;
            }
            else if (annotationTool == AnnotationTool.ShapeCloud)
            {
                _pdfViewer.AnnotationSettings.Rectangle.Settings.BorderEffect = BorderEffect.Cloudy;
            }
            
            // Stored settings are applied again on every switch, because tools that share a
            // settings object, such as rectangle and cloud, would otherwise carry each other's
            // color and thickness.
            var settings = _pdfEditorServiceDelegate.GetSettings(annotationTool);
            UpdatePdfAnnotationToolSettings(annotationTool, settings);
            
            CurrentAnnotationTool = annotationTool switch
            {
                AnnotationTool.Unknown => null,
                _ => PdfAnnotationTool.FromAnnotationToolEnum(annotationTool)
            };
            
            // A signature returns to browsing mode, so Apply stays disabled while undo and redo
            // stay available. Any other real tool enters AnnotationInProgress.
            ToolbarMode = annotationTool switch
            {
                AnnotationTool.Unknown => ToolbarMode.DocumentBrowsing,
                AnnotationTool.Signature => ToolbarMode.DocumentBrowsing,
                _ => ToolbarMode.AnnotationInProgress
            };
        }

        /// <summary>
        /// Writes each value present in the settings into the viewer's default for this tool, and
        /// shows it in the matching Current… property. If the tool has no slot for a value, that
        /// property is set to null. Absent values leave both the viewer and the property untouched.
        /// For example, FreeText with thickness 3 sets CurrentAnnotationToolThickness to null.
        /// </summary>
        private void UpdatePdfAnnotationToolSettings(AnnotationTool annotationTool, AnnotationToolSettings settings)
        {
            if (settings.Color.HasValue)
            {
                var color = settings.Color.Value;
                // Value to show in CurrentAnnotationToolColor. It is set to null when no branch
                // below matches, as for InkEraser or Unknown.
                System.Drawing.Color? xfColor = color;

                if (annotationTool == AnnotationTool.FreeText)
                {
                    _pdfViewer.AnnotationSettings.FreeText.TextColor = color;
                }
                else if (annotationTool == AnnotationTool.Ink)
                {
                    _pdfViewer.AnnotationSettings.Ink.Color = color;
                }
                else if (annotationTool == AnnotationTool.Popup)
                {
                    _pdfViewer.AnnotationSettings.Popup.Color = color;
                }
                else if (annotationTool == AnnotationTool.ShapeArrow)
                {
                    _pdfViewer.AnnotationSettings.Arrow.Settings.StrokeColor = color;
                }
                else if (annotationTool == AnnotationTool.ShapeCircle)
                {
                    _pdfViewer.AnnotationSettings.Circle.Settings.StrokeColor = color;
                }
                else if (annotationTool == AnnotationTool.ShapeCloud)
                {
                    // Cloud writes to the same Rectangle settings as the rectangle tool.
                    _pdfViewer.AnnotationSettings.Rectangle.Settings.StrokeColor = color;
                }
                else if (annotationTool == AnnotationTool.ShapeLine)
                {
                    _pdfViewer.AnnotationSettings.Line.Settings.StrokeColor = color;
                }
                else if (annotationTool == AnnotationTool.ShapePolygon)
                {
                    _pdfViewer.AnnotationSettings.Polygon.Settings.StrokeColor = color;
                }
                else if (annotationTool == AnnotationTool.ShapePolyline)
                {
                    _pdfViewer.AnnotationSettings.Polyline.Settings.StrokeColor = color;
                }
                else if (annotationTool == AnnotationTool.ShapeRectangle)
                {
                    _pdfViewer.AnnotationSettings.Rectangle.Settings.StrokeColor = color;
                }
                else if (annotationTool == AnnotationTool.Signature)
                {
                    _pdfViewer.AnnotationSettings.HandwrittenSignature.Color = color;
                }
                else if (annotationTool == AnnotationTool.TextHighlight)
                {
                    _pdfViewer.AnnotationSettings.TextMarkup.Highlight.Color = color;
                }
                else if (annotationTool == AnnotationTool.TextSquiggle)
                {
                    _pdfViewer.AnnotationSettings.TextMarkup.Squiggly.Color = color;
                }
                else if (annotationTool == AnnotationTool.TextStrikeThrough)
                {
                    _pdfViewer.AnnotationSettings.TextMarkup.Strikethrough.Color = color;
                }
                else if (annotationTool == AnnotationTool.TextUnderline)
                {
                    _pdfViewer.AnnotationSettings.TextMarkup.Underline.Color = color;
                }
                else
                {
                    xfColor = null;
                }
                
                CurrentAnnotationToolColor = xfColor;
            }
            
            if (settings.Thickness.HasValue)
            {
                // The viewer's thickness properties take a float. The converted value is also the
                // one shown, so 2.7 is shown as the float value, not the original double.
                var thickness = (float)settings.Thickness.Value;
                double? finalThickness = thickness;
                
                if (annotationTool == AnnotationTool.Ink)
                {
                    _pdfViewer.AnnotationSettings.Ink.Thickness = thickness;
                }
                else if (annotationTool == AnnotationTool.ShapeArrow)
                {
                    _pdfViewer.AnnotationSettings.Arrow.Settings.Thickness = thickness;
                }
                else if (annotationTool == AnnotationTool.ShapeCircle)
                {
                    _pdfViewer.AnnotationSettings.Circle.Settings.Thickness = thickness;
                }
                else if (annotationTool == AnnotationTool.ShapeCloud)
                {
                    _pdfViewer.AnnotationSettings.Rectangle.Settings.Thickness = thickness;
                }
                else if (annotationTool == AnnotationTool.ShapeLine)
                {
                    _pdfViewer.AnnotationSettings.Line.Settings.Thickness = thickness;
                }
                else if (annotationTool == AnnotationTool.ShapePolygon)
                {
                    _pdfViewer.AnnotationSettings.Polygon.Settings.Thickness = thickness;
                }
                else if (annotationTool == AnnotationTool.ShapePolyline)
                {
                    _pdfViewer.AnnotationSettings.Polyline.Settings.Thickness = thickness;
                }
                else if (annotationTool == AnnotationTool.ShapeRectangle)
                {
                    _pdfViewer.AnnotationSettings.Rectangle.Settings.Thickness = thickness;
                }
                else if (annotationTool == AnnotationTool.Signature)
                {
                    _pdfViewer.AnnotationSettings.HandwrittenSignature.Thickness = thickness;
                }
                else
                {
                    finalThickness = null;
                }
                
                CurrentAnnotationToolThickness = finalThickness;
            }
            
            if (settings.TextSize.HasValue)
            {
                var textSize = (float)settings.TextSize.Value;
                // Only FreeText has a text size in the viewer, so every other tool shows null.
                double? finalTextSize = textSize;
                
                if (annotationTool == AnnotationTool.FreeText)
                {
                    _pdfViewer.AnnotationSettings.FreeText.TextSize = textSize;
                }
                else
                {
                    finalTextSize = null;
                }
                
                CurrentAnnotationToolTextSize = finalTextSize;
            }
        }

        /// <summary>
        /// Runs without being awaited; its outcome reaches the caller only through the completion
        /// source. This requires a pending EditAsync call. Each exit path unloads the viewer
        /// through the main thread, because continuations may run on another thread.
        /// </summary>
        private void SaveDocument()
        {
            _pdfViewer.SaveDocumentAsync().ContinueWith(t =>
            {
                // This check must come before t.Result is read, because reading Result on a
                // faulted task throws. The edit task then faults with the AggregateException.
                if (t.Exception is not null)
                {
                    Device.BeginInvokeOnMainThread(_pdfViewer.Unload);
                    _pdfDocumentTaskCompletionSource!.TrySetException(t.Exception);
                    return;
                }

                // A cancelled save or a null stream ends the edit as cancelled, not as an error.
                if (t.IsCanceled || t.Result is null)
                {
                    Device.BeginInvokeOnMainThread(_pdfViewer.Unload);
                    _pdfDocumentTaskCompletionSource!.TrySetCanceled();
                    return;
                }
                
                t.Result.TrySeekOrigin();
                // Each save gets a new GUID-based .pdf file name, so repeated saves do not
                // collide.
                _fileService.CreateTempFileFromStreamAsync(t.Result, () => $"{Guid.NewGuid()}.pdf", true).ContinueWith(tempFileTask =>
                {
                    // The viewer is unloaded whatever the outcome. Cancellation is checked first,
                    // then the exception, and Result is read only when neither applies.
                    Device.BeginInvokeOnMainThread(_pdfViewer.Unload);
                    
                    if (tempFileTask.IsCanceled)
                    {
                        _pdfDocumentTaskCompletionSource!.TrySetCanceled();
                        return;
                    }
                    
                    if (tempFileTask.Exception is not null)
                    {
                        _pdfDocumentTaskCompletionSource!.TrySetException(tempFileTask.Exception);
                        return;
                    }

                    _pdfDocumentTaskCompletionSource!.TrySetResult(tempFileTask.Result);
                });
            });
        }

        /// <summary>
        /// Unloads the viewer at once and cancels the pending edit. TrySetCanceled does nothing on
        /// an already finished task, so cancelling after a save leaves its result in place.
        /// Clearing the field makes a later EditAsync call skip the cancellation step.
        /// </summary>
        internal void CancelEditingTask()
        {
            _pdfViewer.Unload();
            _pdfDocumentTaskCompletionSource?.TrySetCanceled();
            _pdfDocumentTaskCompletionSource = null;
        }
    }
}
