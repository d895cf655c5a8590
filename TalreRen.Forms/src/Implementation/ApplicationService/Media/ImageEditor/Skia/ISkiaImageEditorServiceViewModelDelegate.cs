/*
 * Defines the editing modes, editor states and sticker kinds, plus a delegate contract through
 * which the Skia image editor reads colours, stickers and last-used painting settings as
 * observables, reports painting setting changes, and turns a sticker kind into an ISkiaSticker.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reactive;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia
{
    public enum EditingMode
    {
        HandDrawing,
        Sticker
    }

    public enum State
    {
        /// <summary>
        /// As the first member, Unknown is the value of default(State), so an unset State reads as
        /// Unknown.
        /// </summary>
        Unknown,
        EditBrushSettings,
        PickSticker
    }

    public enum StickerType
    {
        Arrow,
        Circle,
        Ellipse,
        RevisionCloud
    }

    /// <summary>
    /// Supplies colours, stickers and painting settings to the Skia image editor and receives its
    /// painting setting changes.
    /// </summary>
    public interface ISkiaImageEditorServiceViewModelDelegate
    {
        IObservable<IEnumerable<Color>> ObservePredefinedColors();

        IObservable<IEnumerable<StickerType>> ObservePredefinedStickers();

        IObservable<PaintingSettings> ObserveLastUsedPaintingSettings();

        void OnPaintingSettingsChanged(PaintingSettings paintingSettings);

        /// <summary>
        /// Turns a StickerType value into the ISkiaSticker object for that kind.
        /// </summary>
        ISkiaSticker GetSticker(StickerType stickerType);
    }
}
