/*
 * Serves as the image editor service, with CanEditAsync and EditAsync forwarding to a view model
 * built from the page's SkiaSharpView. The page opens a bottom sheet for brush settings or sticker
 * picking, and keeps a color picker and the view model's selected color in sync both ways, using a
 * short time window so the two do not echo each other's changes.
 */
using System;
using System.Drawing;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using TalreRen.Forms.Controls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia
{
    public partial class SkiaImageEditorServiceContentPage : BaseContentPage<SkiaImageEditorServiceViewModel>,
        IImageEditorService
    {
        private readonly ReactiveCommand<Unit, Unit> _editBrushSettingsCommand;
        private readonly ReactiveCommand<Unit, Unit> _pickStickerCommand;

        public SkiaImageEditorServiceContentPage(
            Func<SkiaSharpView, SkiaImageEditorServiceViewModel> viewModelFactory)
        {
            // Each command records in State which panel the bottom sheet is for, then opens the
            // sheet.
            _editBrushSettingsCommand = ReactiveCommand.Create(() =>
            {
                State = State.EditBrushSettings;
                BottomSheetView.Open();
            });

            _pickStickerCommand = ReactiveCommand.Create(() =>
            {
                State = State.PickSticker;
                BottomSheetView.Open();
            });

            InitializeComponent();
            // Runs after InitializeComponent, because the XAML-created SkiaSharpView must exist
            // before the factory receives it.
            ViewModel = viewModelFactory.Invoke(SkiaSharpView);
        }

        public State State
        {
            get => (State) GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        public ReactiveCommand<Unit, Unit> EditBrushSettingsCommand => _editBrushSettingsCommand;

        public ReactiveCommand<Unit, Unit> PickStickerCommand => _pickStickerCommand;

        public Task<bool> CanEditAsync(string imageFilePath)
        {
            return ViewModel.CanEditAsync(imageFilePath);
        }

        public Task<ITempFile> EditAsync(ImageEditingConfiguration configuration)
        {
            return ViewModel.EditAsync(configuration);
        }

        protected override void InitUi(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            // Both color subscriptions share this timestamp through the closure, so the
            // picker-to-view-model path can mute the reverse path.
            var lastChangeFromColorPicker = DateTime.MinValue;
            var threshold = TimeSpan.FromMilliseconds(200);

            this.WhenAnyValue(x => x.ViewModel.SelectedColor)
                .Subscribe(color =>
                {
                    var newColor = Xamarin.Forms.Color.FromRgb(color.R, color.G, color.B);
                    var oldColor = ColorPicker.SelectedColor;
                    // Skips the update if the color is unchanged, or if the picker set a color
                    // less than 200 ms ago. For example, a view-model change 50 ms after a picker
                    // change is dropped, but one at 250 ms is applied.
                    if (newColor.Equals(oldColor) || DateTime.Now - lastChangeFromColorPicker < threshold)
                    {
                        return;
                    }

                    ColorPicker.SelectedColor = newColor;
                })
                .DisposeWith(disposables);

            ColorPicker.ObservableForProperty(c => c.SelectedColor)
                .Subscribe(change =>
                {
                    var color = change.GetValue();
                    var drawingColor = ColorConverters.FromHex(color.ToHex());
                    // The picker color is converted through hex, and colors are compared by ARGB,
                    // so a color that already matches is not written back.
                    if(drawingColor.ToArgb() == ViewModel.SelectedColor.ToArgb())
                    {
                        return;
                    }

                    lastChangeFromColorPicker = DateTime.Now;

                    ViewModel.SelectedColor = drawingColor;
                })
                .DisposeWith(disposables);

            // WhenAnyValue also emits the current value on subscribe, so the sheet collapses at
            // setup as well as on each sticker change.
            this.WhenAnyValue(x => x.ViewModel.SelectedSticker)
                .Subscribe(s => { BottomSheetView.IsExpanded = false; })
                .DisposeWith(disposables);
        }
    }
}
