/*
 * Wraps a SkiaSharp drawing view as an image editing service. EditAsync loads a picture and
 * returns a task that completes with a temporary JPEG when the user saves, or is cancelled when
 * the user discards or the image cannot be decoded. Touches either draw freehand strokes or move,
 * rotate and scale a sticker, depending on EditingMode, which follows whether SelectedSticker is
 * set. Committed strokes and applied stickers are stored as PaintedPath objects in original-image
 * pixel coordinates in a source list that drives undo, redo and redraws. The screen draws them
 * scaled over a resized, centred copy of the picture, while saving replays them at scale 1 over
 * the original bitmap. CalculateImageScaleFactors must have run with a loaded image before
 * touches, rendering or saving can use the layout lazies.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using Common.Collection;
using Common.Contract;
using Common.Contract.Logger;
using Common.EnumConverter;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Common.SkiaSharp.Extension;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using SkiaSharp;
using TalreRen.Forms.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia
{
    public class SkiaImageEditorServiceViewModel : ActivableBaseViewModel, IImageEditorService
    {
        #region Private Members
        
        /// <summary>
        /// Supplies last-used painting settings, predefined stickers and colours, and sticker
        /// shapes, and is told whenever the colour or thickness changes.
        /// </summary>
        private readonly ISkiaImageEditorServiceViewModelDelegate _imageEditorServiceViewModelDelegate;
        private readonly IFileService _fileService;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;

        /// <summary>
        /// The view's touch and size events are subscribed in WhenActivated, and its
        /// RenderingDelegate is set in OnFirstActivation.
        /// </summary>
        private readonly Controls.SkiaSharpView _skiaView;
        //
        private readonly Lazy<ReadOnlyObservableCollection<StickerType>> _lazyReadOnlyStickerTypes;
        private readonly Lazy<ReadOnlyObservableCollection<System.Drawing.Color>> _lazyReadOnlyPredefinedColors;
        //
        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveCommand<Unit, Unit> _saveCommand;
        private readonly ReactiveCommand<Unit, Unit> _redoCommand;
        private readonly ReactiveCommand<Unit, Unit> _undoCommand;
        private readonly ReactiveCommand<Unit, Unit> _applyStickerCommand;
        private readonly ReactiveCommand<Unit, Unit> _cancelStickerCommand;
        //
        private readonly SourceList<PaintedPath> _paintedPathSourceList;
        //
        private readonly ObservableStack<PaintedPath> _redoPaintedPathsStack;
        /// <summary>
        /// Carries load failures out of the main-thread callback in EditAsync to the dialog
        /// subscription set up in the constructor.
        /// </summary>
        private readonly ISubject<Exception> _renderingExceptionSubject;
        //
        private int _selectedPathThickness;
        //
        private TaskCompletionSource<ITempFile> _taskCompletionSource;
        /// <summary>
        /// Number of buffered touch points that triggers one smoothed Bezier segment in
        /// TouchEventMovedHandler.
        /// </summary>
        private const int _bezierPointBufferCount = 5;

        /// <summary>
        /// CanEditAsync accepts only these four formats, looked up from the file extension.
        /// </summary>
        private static ISet<FileFormatType> _skiaSupportedFormats = new HashSet<FileFormatType>
        {
            FileFormatType.Jpeg, FileFormatType.Gif, FileFormatType.Png, FileFormatType.Bmp
        };

        #endregion

        #region Image Painting Members

        #region Like
        /// <summary>
        /// Strokes still being drawn, keyed by touch id. Each holds the path built so far and the
        /// buffer of image-space points not yet turned into curves.
        /// </summary>
        private readonly IDictionary<string, Tuple<SKPath, IList<SKPoint>>> _inProgressPaths;
        /// <summary>
        /// Rebuilt whenever the colour or thickness changes. Its StrokeWidth is in image pixels and
        /// is scaled by RenderElements for the screen.
        /// </summary>
        private SKPaint _currentPathPaint;
        private SKBitmap _originalBackgroundBitmap;
        /// <summary>
        /// These three lazies are recreated by CalculateImageScaleFactors, so they read the canvas
        /// size current at the time they are first evaluated.
        /// </summary>
        private Lazy<SKBitmap> _resizedBackgroundBitmap;
        private Lazy<SKRect> _backgroundClipRect;
        private Lazy<float> _scaleFactor;
        /// <summary>
        /// Last known image-space location of each finger currently touching the sticker, used to
        /// compute per-move deltas.
        /// </summary>
        private readonly IDictionary<string, SKPoint> _stickerTouchDictionary;
        private ISkiaSticker _inProgressSticker;
        /// <summary>
        /// Maps the sticker's own path coordinates into image coordinates. It is applied to a copy
        /// when drawing and baked into the path when the sticker is applied.
        /// </summary>
        private SKMatrix _stickerTransformationMatrix;
        #endregion
        /// <summary>
        /// Euclidean length of the point taken as a vector; for example, (3,4) gives 5.
        /// </summary>
        static float Magnitude(SKPoint point)
        {
            return (float)Math.Sqrt(Math.Pow(point.X, 2) + Math.Pow(point.Y, 2));
        }
        #endregion
        /// <summary>
        /// Validates and stores dependencies, then builds the commands and their can-execute
        /// observables. Touch, colour and sticker wiring waits for activation.
        /// </summary>
        public SkiaImageEditorServiceViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,
            ISkiaImageEditorServiceViewModelDelegate imageEditorServiceViewModelDelegate, IFileService fileService, IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,Controls.SkiaSharpView shiaView)
         : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            imageEditorServiceViewModelDelegate.AssertNotNull(nameof(imageEditorServiceViewModelDelegate));
            fileService.AssertNotNull(nameof(fileService));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            shiaView.AssertNotNull(nameof(shiaView));

            _imageEditorServiceViewModelDelegate = imageEditorServiceViewModelDelegate;
            _fileService                         = fileService;
            _dialogService                       = dialogService;
            _dialogConfigurationFactory          = dialogConfigurationFactory;
            _skiaView                            = shiaView;

            _renderingExceptionSubject = new Subject<Exception>();

            _paintedPathSourceList = new SourceList<PaintedPath>();

            _redoPaintedPathsStack = new ObservableStack<PaintedPath>();

            _lazyReadOnlyStickerTypes = CreateLazyReadOnlyObservableCollection(InitStickers);
            _lazyReadOnlyPredefinedColors = CreateLazyReadOnlyObservableCollection(InitPredefinedColors);

            // Min and Max must be set before SelectedPathThickness, because the setter clamps
            // against them; with both still at 0, the 20 would be clamped down to 0.
            MinPathThickness = 5;
            MaxPathThickness = 50;
            SelectedPathThickness = 20;
            // Concurrent dictionaries are used for the touch state; entries are added only after a
            // ContainsKey check, since IDictionary.Add throws on a duplicate id.
            _inProgressPaths = new ConcurrentDictionary<string, Tuple<SKPath, IList<SKPoint>>>();
            _stickerTouchDictionary = new ConcurrentDictionary<string, SKPoint>();
            _cancelCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Discard");

                var dialogResult = await _dialogService.ShowAsync(_dialogConfigurationFactory.CreateAreYouSureConfirmationDialog(null, Strings.ImagePaintingCancellationMessage, "ok", "cancel"));
                // The pending task is cancelled only when the dialog button with id "ok" was
                // pressed; any other outcome keeps the editor open.
                if (dialogResult.ButtonClicked?.Id == "ok")
                {
                    _taskCompletionSource?.TrySetCanceled();
                }
            }).HandleException(this);
            new SerialDisposable().DisposeWith(Disposables);
            _saveCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Save");

                // Encodes the current image and painting as JPEG at quality 80, then copies the
                // stream into a temp file with a random GUID name before completing the pending
                // task.
                var imageFile = await _fileService.CreateTempFileFromStreamAsync(SaveToStream(SKEncodedImageFormat.Jpeg, 80), () => $"{Guid.NewGuid()}.jpg");
                _taskCompletionSource?.TrySetResult(imageFile);
            }).HandleException(this);

            // Undo is enabled while the committed-path list has at least one item; the
            // subscription is deferred until first activation.
            var canUndo = DeferObservableSubscriptionToFirstActivation(() => _paintedPathSourceList.Connect().ToCollection().Select(c => c.Count > 0), false, SchedulerProvider.MainThreadScheduler, true);
            _undoCommand = ReactiveCommand.Create(() =>
            {
                // Guards against an empty list even though canUndo should already disable the
                // command.
                var lastPath = _paintedPathSourceList.Items.LastOrDefault();
                if (lastPath == null)
                {
                    return;
                }
                
                EventTracker.UserEvent("Undo");

                _paintedPathSourceList.Edit(l => l.Remove(lastPath));

                // The removed path is kept, not disposed, so Redo can put the same instance back.
                _redoPaintedPathsStack.Push(lastPath);
            }, canUndo).HandleException(this);

            var canRedo = DeferObservableSubscriptionToFirstActivation(() => _redoPaintedPathsStack.ObserveCount().Select(c => c > 0), false, SchedulerProvider.MainThreadScheduler, true);
            _redoCommand = ReactiveCommand.Create(() =>
            {
                // TryPop returns false on an empty stack, so a stale invocation does nothing.
                if (!_redoPaintedPathsStack.TryPop(out var lastPath))
                {
                    return;
                }
                
                EventTracker.UserEvent("Redo");
                
                // Adds straight to the source list rather than through AddPaintedPath, which would
                // clear the remaining redo entries.
                _paintedPathSourceList.Edit(l => l.Add(lastPath));
            }, canRedo).HandleException(this);

            // Apply and cancel-sticker are enabled only in Sticker mode, which holds exactly while
            // SelectedSticker is non-null.
            var isEditingStickers = DeferObservableSubscriptionToFirstActivation(() => this.WhenAnyValue(x => x.EditingMode).Select(m => m == EditingMode.Sticker), false, SchedulerProvider.MainThreadScheduler, true);

            _applyStickerCommand = ReactiveCommand.Create(() =>
            {
                EventTracker.UserEvent("Apply sticker");

                if (_inProgressSticker != null)
                {
                    // Bakes the current move, rotation and scale into the sticker path in place,
                    // so the committed path no longer needs the matrix.
                    _inProgressSticker.Path.Transform(_stickerTransformationMatrix);
                    AddPaintedPath(new PaintedPath(_inProgressSticker.Paint,_inProgressSticker.Path).DisposeWith(Disposables));
                    _inProgressSticker = null;
                    // Resetting to identity lets the next selected sticker be placed fresh by the
                    // SelectedSticker subscription in WhenActivated.
                    _stickerTransformationMatrix = SKMatrix.CreateIdentity();
                    _stickerTouchDictionary.Clear();
                }

                // Clearing the selection switches EditingMode back to HandDrawing and fires the
                // reset subscription for a null sticker.
                SelectedSticker = null;

            }, isEditingStickers).HandleException(this);

            var isEditingStickersBis = DeferObservableSubscriptionToFirstActivation(() => this.WhenAnyValue(x => x.EditingMode).Select(m => m == EditingMode.Sticker), false, SchedulerProvider.MainThreadScheduler, true);

            _cancelStickerCommand = ReactiveCommand.Create(() =>
            {
                EventTracker.UserEvent("Cancel apply sticker");
                // Only clears the selection; the null-sticker subscription then drops the
                // in-progress sticker without committing it.
                SelectedSticker = null;
            }, isEditingStickersBis).HandleException(this);

            // Only decode failures are handled here: after the user acknowledges the dialog, the
            // pending edit is cancelled.
            _renderingExceptionSubject
                .Where(e => e is ImageCannotBeDecodedException)
                .Subscribe(async e =>
                {
                    await _dialogService.ShowAsync(_dialogConfigurationFactory.CreateAcknowledgmentDialog(Strings.ImagePaintingImageDecodingErrorDialogTitle,Strings.ImagePaintingImageDecodingErrorDialogMessage,"ok"));
                    _taskCompletionSource?.TrySetCanceled();
                })
                .DisposeWith(Disposables);
        }

        [Reactive]
        public string Title { get; private set; }

        public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;
        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        public ReactiveCommand<Unit, Unit> UndoCommand => _undoCommand;
        public ReactiveCommand<Unit, Unit> RedoCommand => _redoCommand;

        #region Image Painting
        [Reactive]
        public EditingMode EditingMode { get; private set; }

        public ReadOnlyObservableCollection<StickerType> StickerTypes => _lazyReadOnlyStickerTypes.Value;
        [Reactive] public StickerType? SelectedSticker { get; set; }

        public ReactiveCommand<Unit, Unit> ApplyStickerCommand => _applyStickerCommand;
        public ReactiveCommand<Unit, Unit> CancelStickerCommand => _cancelStickerCommand;

        #endregion

        [Reactive]
        public System.Drawing.Color SelectedColor { get; set; }

        [Reactive]
        public int SelectedColorRComponent { get; set; }

        [Reactive]
        public int SelectedColorGComponent { get; set; }

        [Reactive]
        public int SelectedColorBComponent { get; set; }

        /// <summary>
        /// Keeps the thickness within MinPathThickness to MaxPathThickness. With 5 and 50, setting
        /// 3 stores 5, 60 stores 50, and 0 is ignored and leaves the old value.
        /// </summary>
        public int SelectedPathThickness
        {
            get => _selectedPathThickness;
            set
            {
                var wantedValue = value;
                if (wantedValue == 0)
                {
                    return;
                }

                if (wantedValue < MinPathThickness)
                {
                    this.RaiseAndSetIfChanged(ref _selectedPathThickness,MinPathThickness);
                    return;
                }

                if (wantedValue > MaxPathThickness)
                {
                    this.RaiseAndSetIfChanged(ref _selectedPathThickness,MaxPathThickness);
                    return;
                }

                this.RaiseAndSetIfChanged(ref _selectedPathThickness,wantedValue);
            }
        }

        [Reactive]
        public int MinPathThickness { get; private set; }

        [Reactive]
        public int MaxPathThickness { get; private set; }

        public ReadOnlyObservableCollection<System.Drawing.Color> PredefinedColors => _lazyReadOnlyPredefinedColors.Value;
        
        public Task<bool> CanEditAsync(string imageFilePath)
        {
            // The check uses only the file extension; the file content is not opened here.
            var format = FileFormatTypeConverter.FromExtension(Path.GetExtension(imageFilePath));

            return Task.FromResult(_skiaSupportedFormats.Contains(format));
        }

        public Task<ITempFile> EditAsync(ImageEditingConfiguration configuration)
        {
            // Cancelling the previous task first makes sure an earlier caller does not wait
            // forever when a new edit starts.
            _taskCompletionSource?.TrySetCanceled();
            _taskCompletionSource = new TaskCompletionSource<ITempFile>();

            // Title and background are set on the main thread, and the task is returned at once,
            // before the image has loaded.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Title = configuration.Title;
                try
                {
                    SetImageBackground(File.OpenRead(configuration.FilePath));
                }
                catch (Exception e)
                {
                    // Any failure while opening or decoding is reported as
                    // ImageCannotBeDecodedException, which the constructor's subscription turns
                    // into a dialog and a cancellation.
                    _renderingExceptionSubject.OnNext(new ImageCannotBeDecodedException(string.Empty, e));
                }
            });

            return _taskCompletionSource.Task;
        }

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Restores only the first emitted last-used settings. The colour is assigned only if
            // its ARGB value differs, and the thickness goes through the clamping setter.
            _imageEditorServiceViewModelDelegate.ObserveLastUsedPaintingSettings()
                                                .Take(1)
                                                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                                                .Subscribe(settings =>
                                                {
                                                    var color = settings.Color;
                                                    if (color.ToArgb() != SelectedColor.ToArgb())
                                                    {
                                                        SelectedColor = color;
                                                    }
                                    
                                                    var thickness = settings.Thickness;
                                                    SelectedPathThickness = (int)thickness;
                                                })
                                                .DisposeWith(Disposables);

            // From here on the view calls RenderImagePainting whenever its surface is invalidated.
            _skiaView.RenderingDelegate = RenderImagePainting;
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Keeps the RGB sliders and SelectedColor in step. Each direction writes only when the
            // values differ, which stops the two subscriptions from feeding each other forever.
            this.WhenAnyValue(x => x.SelectedColorRComponent, x => x.SelectedColorGComponent, x => x.SelectedColorBComponent, (r, g, b) => new { R = r, G = g, B = b })
                .Subscribe(x =>
                {
                    if (x.R != SelectedColor.R || x.G != SelectedColor.G || x.B != SelectedColor.B )
                    {
                        // Slider edits always produce an opaque colour (alpha 255).
                        SelectedColor = System.Drawing.Color.FromArgb(255, x.R, x.G, x.B);
                    }
                })
                .DisposeWith(disposables);

            this.WhenAnyValue(x => x.SelectedColor)
                .Subscribe(c =>
                {
                    SelectedColorRComponent = c.R;
                    SelectedColorGComponent = c.G;
                    SelectedColorBComponent = c.B;
                })
                .DisposeWith(disposables);

            // Skip(1) drops the value emitted on subscription, so only later changes are reported
            // to the delegate as new last-used settings.
            this.WhenAnyValue(x => x.SelectedColor, x => x.SelectedPathThickness)
                .Skip(1)
                .Subscribe(x =>
                {
                    var (color, size) = x;
                    _imageEditorServiceViewModelDelegate.OnPaintingSettingsChanged(new PaintingSettings(size, color));
                })
                .DisposeWith(disposables);

            // Image Painting
            this.WhenAnyValue(x => x.SelectedSticker)
                .Select(s => s != null ? EditingMode.Sticker : EditingMode.HandDrawing)
                .BindTo(this, t => t.EditingMode)
                .DisposeWith(disposables);

            // Touch events are turned into observables so that unsubscription happens with the
            // activation disposables.
            Observable.FromEventPattern<EventHandler<TouchesEventArgs>, TouchesEventArgs>(h => _skiaView.TouchEventBegan+= h, h => _skiaView.TouchEventBegan -= h)
                .Subscribe(e => TouchEventBeganHandler(e.EventArgs))
                .DisposeWith(disposables);
            
            Observable.FromEventPattern<EventHandler<TouchesEventArgs>, TouchesEventArgs>(h => _skiaView.TouchEventMoved += h, h => _skiaView.TouchEventMoved -= h)
                .Subscribe(e => TouchEventMovedHandler(e.EventArgs))
                .DisposeWith(disposables);
            
            Observable.FromEventPattern<EventHandler<TouchesEventArgs>, TouchesEventArgs>(h => _skiaView.TouchEventEnded += h, h => _skiaView.TouchEventEnded -= h)
                .Subscribe(e => TouchEventEndedHandler(e.EventArgs))
                .DisposeWith(disposables);
            
            Observable.FromEventPattern<EventHandler<TouchesEventArgs>, TouchesEventArgs>(h => _skiaView.TouchEventCancelled += h, h => _skiaView.TouchEventCancelled -= h)
                .Subscribe(e => TouchEventCancelledHandler(e.EventArgs))
                .DisposeWith(disposables);

            // A size change invalidates the layout, which depends on the canvas size.
            Observable.FromEventPattern(h => _skiaView.SizeChanged += h, h => _skiaView.SizeChanged -= h)
                .Subscribe(e => OnSkiaSharpViewSizeChanged())
                .DisposeWith(disposables);
            
            // Any add or remove in the committed list, including undo and redo, triggers a repaint
            // on the main thread.
            _paintedPathSourceList.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(_ => InvalidateSurfaceView())
                .DisposeWith(disposables);

            // Each colour or thickness change builds a new SKPaint, so already committed paths
            // keep the paint they were drawn with.
            this.WhenAnyValue(x => x.SelectedColor, x => x.SelectedPathThickness, (color, size) => new { Color = color, Size = size })
                .Select(x => new SKPaint
                {
                    Style       = SKPaintStyle.Stroke,
                    StrokeCap   = SKStrokeCap.Round,
                    StrokeJoin  = SKStrokeJoin.Miter,
                    IsAntialias = true,
                    Color       = x.Color.ToSKColor(),
                    StrokeWidth = x.Size
                })
                .Subscribe(p =>
                {
                    _currentPathPaint = p;

                    // A sticker being placed is restyled live with the new colour or thickness.
                    if (EditingMode == EditingMode.Sticker && _inProgressSticker != null)
                    {
                        _inProgressSticker.Paint = p;
                        InvalidateSurfaceView();
                    }
                })
                .DisposeWith(disposables);

            // Also runs on activation with the initial null selection, which is what first sets
            // the transformation matrix to identity before any sticker is placed.
            this.WhenAnyValue(x => x.SelectedSticker)
                .Where(s => s == null)
                .Subscribe(_ =>
                {
                    _inProgressSticker = null;

                    _stickerTransformationMatrix = SKMatrix.CreateIdentity();
                    _stickerTouchDictionary.Clear();
                    InvalidateSurfaceView();
                })
                .DisposeWith(disposables);

            this.WhenAnyValue(x => x.SelectedSticker)
                .Where(s => s != null)
                .Subscribe(s =>
                {
                    // The delegate maps the selected sticker type to a sticker object, which is
                    // painted with the current stroke settings.
                    _inProgressSticker = _imageEditorServiceViewModelDelegate.GetSticker(s.Value);
                    _inProgressSticker.Paint = _currentPathPaint;
                    
                    // Only a fresh matrix gets an initial position; switching to another sticker
                    // while one is in progress keeps the existing move, rotation and scale.
                    if (_stickerTransformationMatrix.Equals(SKMatrix.CreateIdentity()))
                    {
                        // The offset from the sticker's bounds centre to the middle of the
                        // displayed image is converted into image coordinates and used as the
                        // starting translation.
                        var stickerLocationOnDisplay = new SKPoint(_backgroundClipRect.Value.MidX - _inProgressSticker.Path.Bounds.MidX, _backgroundClipRect.Value.MidY - _inProgressSticker.Path.Bounds.MidY);
                        var stickerLocationOnImage = ToImageReferential(stickerLocationOnDisplay);

                        _stickerTransformationMatrix.TransX = stickerLocationOnImage.X;
                        _stickerTransformationMatrix.TransY = stickerLocationOnImage.Y;
                    }
                    InvalidateSurfaceView();
                })
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Mirrors the delegate's sticker stream into a bound read-only collection updated on the
        /// main thread. Both subscriptions live until the view model's Disposables are disposed.
        /// </summary>
        private ReadOnlyObservableCollection<StickerType> InitStickers()
        {
            _imageEditorServiceViewModelDelegate.ObservePredefinedStickers()
                                                .BindToSourceList(out var sourceList)
                                                .Subscribe()
                                                .DisposeWith(Disposables);

            sourceList.Connect()
                      .ObserveOn(SchedulerProvider.MainThreadScheduler)
                      .Bind(out var readOnlyCollection)
                      .Subscribe()
                      .DisposeWith(Disposables);
            
            return readOnlyCollection;
        }

        /// <summary>
        /// Same pattern as InitStickers, for the colour palette.
        /// </summary>
        private ReadOnlyObservableCollection<System.Drawing.Color> InitPredefinedColors()
        {
            _imageEditorServiceViewModelDelegate.ObservePredefinedColors()
                                                .BindToSourceList(out var sourceList)
                                                .Subscribe()
                                                .DisposeWith(Disposables);

            sourceList.Connect()
                      .ObserveOn(SchedulerProvider.MainThreadScheduler)
                      .Bind(out var readOnlyCollection)
                      .Subscribe()
                      .DisposeWith(Disposables);
            
            return readOnlyCollection;
        }

        #region Image Painting

        /// <summary>
        /// Every new stroke or applied sticker goes through here, so any pending redo entries are
        /// discarded before the path is added.
        /// </summary>
        private void AddPaintedPath(PaintedPath paintedPath)
        {
            paintedPath.AssertNotNull(nameof(paintedPath));

            if(_redoPaintedPathsStack.Count > 0)
            {
                _redoPaintedPathsStack.Clear();
            }

            _paintedPathSourceList.Edit(l => l.Add(paintedPath));
        }
        
        private void TouchEventBeganHandler(TouchesEventArgs e)
        {
            foreach(var touchEvent in e.TouchEventArgs)
            {
                var id = touchEvent.Id;
                
                if(EditingMode == EditingMode.HandDrawing)
                {
                    // A touch id already in progress is ignored, so a repeated began event does
                    // not restart its stroke.
                    if (!_inProgressPaths.ContainsKey(id))
                    {
                        var path = new SKPath();
                        // The path stays empty until enough points are buffered; the first point,
                        // in image coordinates, is the start of the first curve.
                        _inProgressPaths.Add(id, Tuple.Create(path, new List<SKPoint>
                        {
                            ToImageReferential(touchEvent.Location)
                        } as IList<SKPoint>));
                    }
                }
                else if(EditingMode == EditingMode.Sticker)
                {
                    // Touches are tracked only while a sticker with a path is in progress;
                    // otherwise they are ignored in this mode.
                    if (_inProgressSticker?.Path != null)
                    {
                        var location = ToImageReferential(touchEvent.Location);
                        if (!_stickerTouchDictionary.ContainsKey(id))
                        {
                            _stickerTouchDictionary.Add(id, location);
                        }

                    }
                }

            }
            
            InvalidateSurfaceView();
        }

        private void TouchEventMovedHandler(TouchesEventArgs e)
        {
            foreach(var touchEvent in e.TouchEventArgs)
            {
                var id = touchEvent.Id;

                if(EditingMode == EditingMode.HandDrawing)
                {
                    // Move events for ids that never began in HandDrawing mode are skipped.
                    if (_inProgressPaths.TryGetValue(id, out var inProgressPath))
                    {
                        var (currentPath, points) = inProgressPath;
                        points.Add(ToImageReferential(touchEvent.Location));

                        // With five buffered points p0..p4, a cubic curve from p0 with controls p1
                        // and p2 ends at the midpoint of p2 and p4. For example, p2=(10,0) and
                        // p4=(20,10) give an end at (15,5).
                        if (points.Count >= _bezierPointBufferCount)
                        {
                            // Smooth the line with a cubic Bezier curve
                            var path = currentPath;
                            var firstPoint = points[0];
                            var firstControlPoint = points[1];
                            var secondControlPoint = points[2];
                            var thirdControlPoint = points[3];
                            var point = points[4];
                            var midPoint = new SKPoint((secondControlPoint.X + point.X) / 2, (secondControlPoint.Y + point.Y) / 2);

                            path.MoveTo(firstPoint);
                            path.CubicTo(firstControlPoint, secondControlPoint, midPoint);

                            // The buffer restarts with that midpoint and p4, so the next segment
                            // begins where this one ended and three more moves are needed before
                            // it is drawn.
                            points.Clear();
                            points.Add(midPoint);
                            points.Add(point);
                        }
                    }
                }
                else if (EditingMode == EditingMode.Sticker)
                {
                    // Only fingers registered in TouchEventBeganHandler can move the sticker.
                    if (_inProgressSticker != null && _stickerTouchDictionary.ContainsKey(id))
                    {
                        var location = ToImageReferential(touchEvent.Location);
                        // One finger drags the sticker: the difference between this and the
                        // previous image-space location is added to the matrix translation.
                        if (_stickerTouchDictionary.Count == 1)
                        {
                            var prevTouch = _stickerTouchDictionary[id];
                            _stickerTransformationMatrix.TransX += location.X - prevTouch.X;
                            _stickerTransformationMatrix.TransY += location.Y - prevTouch.Y;
                            InvalidateSurfaceView();
                        }
                        else if (_stickerTouchDictionary.Count >= 2)
                        {
                            // Two or more fingers: the moving finger rotates and scales around
                            // another tracked finger, the first key that is not this finger's id.
                            var touchIds = new string[_stickerTouchDictionary.Count];
                            _stickerTouchDictionary.Keys.CopyTo(touchIds, 0);

                            var fixedIndex = touchIds[0] == id ? 1 : 0;

                            var fixedPoint = _stickerTouchDictionary[touchIds[fixedIndex]];
                            var previousMovingPoint = _stickerTouchDictionary[id];
                            var newMovingPoint = location;

                            // Both vectors start at the fixed finger; the change in their Atan2
                            // angle is the rotation. For example, a move from (10,0) to (0,20)
                            // relative to the fixed finger rotates by 90 degrees.
                            var originalDirectionVector = previousMovingPoint - fixedPoint;
                            var newDirectionVector = newMovingPoint - fixedPoint;

                            var originalAngle = (float)Math.Atan2(originalDirectionVector.Y, originalDirectionVector.X);
                            var newAngle = (float)Math.Atan2(newDirectionVector.Y, newDirectionVector.X);

                            // The pivot is the centre of the sticker's current on-image bounds, so
                            // rotation and scaling happen around the sticker rather than around
                            // the image origin.
                            var path = new SKPath(_inProgressSticker.Path);
                            path.Transform(_stickerTransformationMatrix);
                            var pathCenter = new SKPoint(path.Bounds.MidX, path.Bounds.MidY);
                            var matrix = SKMatrix.CreateRotation(newAngle - originalAngle, pathCenter.X, pathCenter.Y);

                            var o = Magnitude(originalDirectionVector);
                            var n = Magnitude(newDirectionVector);

                            // Rescaling the old vector by o/n gives it length o, so r works out as
                            // n divided by o: in the example above, 20 over 10 gives a scale of 2.
                            var d = o / n;

                            originalDirectionVector.X = d * newDirectionVector.X;
                            originalDirectionVector.Y = d * newDirectionVector.Y;

                            var r = Magnitude(newDirectionVector) / Magnitude(originalDirectionVector);
                            // A zero-length vector makes r NaN or infinite; that move is then
                            // skipped but the stored location still updates.
                            if (!Single.IsNaN(r) && !Single.IsInfinity(r))
                            {
                                matrix = matrix.PostConcat(SKMatrix.CreateScale(r, r, pathCenter.X, pathCenter.Y));
                                // PostConcat applies the rotation and scale after the existing
                                // transform, in image coordinates.
                                _stickerTransformationMatrix = _stickerTransformationMatrix.PostConcat(matrix);
                                InvalidateSurfaceView();
                            }

                        }

                        // Stores the new location for the next delta, for both the one-finger and
                        // the multi-finger cases.
                        _stickerTouchDictionary[id] = location;
                    }
                }
            }
            
            InvalidateSurfaceView();
        }

        private void TouchEventEndedHandler(TouchesEventArgs e)
        {
            foreach(var touchEvent in e.TouchEventArgs)
            {
                var id = touchEvent.Id;

                if (EditingMode == EditingMode.HandDrawing)
                {
                    // Ending a stroke commits it with the current paint; buffered points that have
                    // not yet formed a curve are not added to the path.
                    if (_inProgressPaths.TryGetValue(id, out var inProgressPath))
                    {
                        _inProgressPaths.Remove(id);

                        var (path, _) = inProgressPath;

                        AddPaintedPath(new PaintedPath(_currentPathPaint, path).DisposeWith(Disposables));
                    }
                }
                else
                {
                    // In any mode other than HandDrawing, lifting a finger only stops tracking it,
                    // so the remaining fingers keep manipulating the sticker.
                    if (_stickerTouchDictionary.ContainsKey(id))
                    {
                        _stickerTouchDictionary.Remove(id);
                    }
                }
            }
            
            InvalidateSurfaceView();
        }
        
        private void TouchEventCancelledHandler(TouchesEventArgs e)
        {
            // Cancelled touches are forgotten without committing anything.
            foreach(var touchEvent in e.TouchEventArgs)
            {
                var id = touchEvent.Id;
                if (EditingMode == EditingMode.HandDrawing)
                {
                    if (_inProgressPaths.ContainsKey(id))
                    {
                        _inProgressPaths.Remove(id);
                    }
                }
                else
                {
                    if (_stickerTouchDictionary.ContainsKey(id))
                    {
                        _stickerTouchDictionary.Remove(id);
                    }
                }
            }
            
            InvalidateSurfaceView();
        }

        /// <summary>
        /// The recalculation runs on the main thread. On Android it first waits 500 ms. The layout
        /// lazies are then recreated so they read the new CanvasSize.
        /// </summary>
        private void OnSkiaSharpViewSizeChanged()
        {
            // Runs off the calling thread so the Android delay does not block; the recalculation
            // itself is marshalled back to the main thread.
            Task.Run(async () =>
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(500));
                }
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    CalculateImageScaleFactors();
                    InvalidateSurfaceView();
                });
            });
        }

        private void InvalidateSurfaceView()
        {
            _skiaView.InvalidateSurface();
        }

        private void RenderImagePainting(SKCanvas canvas)
        {
            // Nothing is drawn until an image has produced a clip rect, or after disposal.
            if (canvas == null || _backgroundClipRect == null || IsDisposed)
            {
                return;
            }

            canvas.Clear(SKColors.White);

            if (_resizedBackgroundBitmap != null)
            {
                var backgroundBitmap = _resizedBackgroundBitmap.Value;
                var backgroundClipRect = _backgroundClipRect.Value;

                // Clipping to the image area keeps strokes from being drawn outside the picture on
                // screen.
                canvas.ClipRect(backgroundClipRect);
                canvas.DrawBitmap(backgroundBitmap, backgroundClipRect);
            }

            // Paths are stored in image pixels, so they are multiplied by the screen scale factor
            // and moved to the clip rect origin.
            RenderElements(canvas, GetPaintedPathsToDisplay(), _backgroundClipRect.Value, _scaleFactor.Value);
        }

        private Stream SaveToStream(SKEncodedImageFormat format, int quality)
        {
            // Works at original resolution. For a 4000x3000 image on a 1000x1000 canvas, the scale
            // factor is 0.25, so scale is 4, the work bitmap is 4000x4000 and the clip rect
            // becomes (0,500)-(4000,3500).
            var scale = (1 / _scaleFactor.Value);
            using var saveBitmap = new SKBitmap((int)(_skiaView.CanvasSize.Width * scale), (int)(_skiaView.CanvasSize.Height * scale), false);

            var clipRect = _backgroundClipRect.Value;
            var scaledClipRect = new SKRectI((int)(clipRect.Left * scale), (int)(clipRect.Top * scale), (int)(clipRect.Right * scale), (int)(clipRect.Bottom * scale));

            using var outputImage = new SKBitmap(_originalBackgroundBitmap.Width, _originalBackgroundBitmap.Height, false);
            using var canvas = new SKCanvas(saveBitmap);

            // The original bitmap fills the scaled clip rect, and paths are drawn at factor 1,
            // offset by the same origin as on screen.
            canvas.DrawBitmap(_originalBackgroundBitmap, scaledClipRect);
            RenderElements(canvas, GetPaintedPathsToDisplay(), scaledClipRect, 1);

            canvas.Flush();

            // Cropping to the clip rect removes the margins around the image before encoding.
            saveBitmap.ExtractSubset(outputImage, scaledClipRect);
            var image = SKImage.FromBitmap(outputImage);
            var data = image.Encode(format, quality);

            return data.AsStream();
        }

        /// <summary>
        /// Combines, in drawing order, the non-disposed committed paths, strokes still in progress,
        /// and the in-progress sticker with its transform applied to a copy.
        /// </summary>
        private IEnumerable<PaintedPath> GetPaintedPathsToDisplay()
        {
            var paths = new List<PaintedPath>();

            if (_paintedPathSourceList != null)
            {
                paths.AddRange(_paintedPathSourceList.Items.Where(p => !p.IsDisposed));
            }

            if (_inProgressPaths.Values.Count > 0)
            {
                // In-progress strokes are always shown with the current paint, in temporary
                // wrappers that are not registered for disposal.
                paths.AddRange(_inProgressPaths.Values.Select(t => t.Item1).Select(p => new PaintedPath(_currentPathPaint, p)));
            }

            if (_inProgressSticker != null)
            {
                var finalPath = new SKPath(_inProgressSticker.Path);
                finalPath.Transform(_stickerTransformationMatrix);
                paths.Add(new PaintedPath(_inProgressSticker.Paint,finalPath ));
            }

            return paths;
        }
        

        /// <summary>
        /// Draws each path with a cloned paint. When scalingFactor differs from 1 by more than
        /// 0.0001, both geometry and stroke width are scaled, then translated to the rect origin.
        /// </summary>
        private void RenderElements(SKCanvas canvas, IEnumerable<PaintedPath> paths, SKRect imageDrawingRect, float scalingFactor = 1)
        {
            const float scaleTolerance = 0.0001f;
            var scaleMatrix = Math.Abs(scalingFactor - 1) > scaleTolerance ? SKMatrix.CreateScale(scalingFactor, scalingFactor) : default(SKMatrix?);

            foreach (var path in paths)
            {
                var renderPath = path.Path;

                // Cloning lets the stroke width be changed without touching the paint held by the
                // PaintedPath.
                using var paint = path.Paint.Clone();

                SKPath scaledPath = null;
                SKPaint scaledPaint = null;
                if (scaleMatrix.HasValue)
                {
                    scaledPath = new SKPath(renderPath);
                    scaledPath.Transform(scaleMatrix.Value);

                    scaledPaint = paint.Clone();
                    scaledPaint.StrokeWidth *= scalingFactor;
                }

                var originMatrix = SKMatrix.CreateTranslation(imageDrawingRect.Left, imageDrawingRect.Top);
                // Transforms a copy, so the stored path stays in image coordinates for the next
                // render or save.
                using var renderPath2 = new SKPath(scaledPath ?? renderPath);
                renderPath2.Transform(originMatrix);
                canvas.DrawPath(renderPath2, scaledPaint ?? paint);

                scaledPaint?.Dispose();
                scaledPath?.Dispose();
            }
        }

        private void SetImageBackground(Stream stream)
        {
            stream.AssertNotNull(nameof(stream));

            // The stream is rewound so decoding starts from the first byte.
            stream.TrySeekOrigin();

            using var managedStream = new SKManagedStream(stream);
            using var codec         = SKCodec.Create(managedStream);
            using var sourceBitmap  = SKBitmap.Decode(codec);
            // The decoded bitmap is rotated using the codec's encoded origin, and the result is
            // kept as the original used for layout and saving.
            _originalBackgroundBitmap = sourceBitmap.RotateAccordingToOrigin(codec.EncodedOrigin)?.DisposeWith(Disposables);
            CalculateImageScaleFactors();
            InvalidateSurfaceView();
        }

        private void CalculateImageScaleFactors()
        {
            if (_originalBackgroundBitmap == null)
            {
                return;
            }
            
            // The factor fits the whole image inside the canvas: 4000x3000 on 1000x1000 gives
            // ratios 4 and 3, so the factor is 1/4 = 0.25.
            _scaleFactor = new Lazy<float>(() =>
            {
                var horizontalScaleFactor = _originalBackgroundBitmap.Width / _skiaView.CanvasSize.Width;
                var verticalScaleFactor   = _originalBackgroundBitmap.Height / _skiaView.CanvasSize.Height;
                return 1 / Math.Max(horizontalScaleFactor, verticalScaleFactor);
            });

            _resizedBackgroundBitmap = new Lazy<SKBitmap>(() =>
            {
                var scaleFactor = _scaleFactor.Value;

                var resizedDimensions = SKRect.Create(_originalBackgroundBitmap.Width * scaleFactor, _originalBackgroundBitmap.Height * scaleFactor);

                var resizedBitmap = new SKBitmap((int)resizedDimensions.Width, (int)resizedDimensions.Height, false).DisposeWith(Disposables);
                _originalBackgroundBitmap.ScalePixels(resizedBitmap, SKFilterQuality.High);
                return resizedBitmap;
            });

            _backgroundClipRect = new Lazy<SKRect>(() =>
            {
                var backgroundBitmap = _resizedBackgroundBitmap.Value;

                // Centres the resized image. In the example above, 1000x750 on 1000x1000 gives
                // left 0 and top 125.
                var left = (_skiaView.CanvasSize.Width  - backgroundBitmap.Width) / 2;
                var top  = (_skiaView.CanvasSize.Height - backgroundBitmap.Height) / 2;

                return SKRect.Create(left, top, backgroundBitmap.Width, backgroundBitmap.Height);
            });
        }
            
        /// <summary>
        /// Reverses the screen layout: subtract the clip rect origin, then divide by the scale
        /// factor. With factor 0.25 and top 125, the screen point (500,500) maps to (2000,1500). It
        /// needs an image to be loaded.
        /// </summary>
        private SKPoint ToImageReferential(SKPoint point)
        {
            var scalingFactor = 1f / _scaleFactor.Value;
            var imageDrawingReferential = _backgroundClipRect.Value;

            return new SKPoint((point.X - imageDrawingReferential.Left) * scalingFactor, (point.Y - imageDrawingReferential.Top) * scalingFactor);
        }
        #endregion

        /// <summary>
        /// Pairs a stroke's paint and geometry. Disposing releases the paint only and marks the
        /// path so GetPaintedPathsToDisplay skips it.
        /// </summary>
        class PaintedPath : IDisposable
        {
            private SKPaint _paint;
            private bool _isDisposed;

            public PaintedPath(SKPaint paint, SKPath path)
            {
                _paint = paint;
                Path   = path;
            }

            public bool IsDisposed => _isDisposed;
            public SKPaint Paint => _paint;
            public SKPath Path { get; }

            public void Dispose()
            {
                _isDisposed = true;

                _paint?.Dispose();
            }
        }
    }
}
