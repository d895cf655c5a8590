/*
 * Gives the image editor its fixed colour and sticker choices as one-shot observables, and builds
 * each sticker's outline as a new SkiaSharp path. Painting settings reported through
 * OnPaintingSettingsChanged go into a BehaviorSubject. So anyone who subscribes later gets the
 * newest settings at once, and current subscribers get each change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using SkiaSharp;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia
{
    /// <summary>
    /// The image editor's colours and stickers, and the painting settings last used, which the next
    /// editor opened starts with.
    /// </summary>
    public class SkiaImageEditorServiceViewModelDelegate : ISkiaImageEditorServiceViewModelDelegate
    {
        /// <summary>
        /// One static array is shared by every instance and returned as it is to each subscriber.
        /// </summary>
        private static readonly IEnumerable<Color> _predefinedColors = new[]
        {
            Color.Red, Color.Orange, Color.Yellow, Color.Green, Color.Blue, Color.Black, Color.White
        };

        private readonly BehaviorSubject<PaintingSettings> _lastUsedPaintingSettings;

        public SkiaImageEditorServiceViewModelDelegate()
        {
            // These starting settings are what subscribers get before any change has been
            // reported.
            _lastUsedPaintingSettings = new BehaviorSubject<PaintingSettings>(new PaintingSettings(8, Color.Red));
        }

        /// <summary>
        /// Observable.Return emits the array once and then completes.
        /// </summary>
        public IObservable<IEnumerable<Color>> ObservePredefinedColors() => Observable.Return(_predefinedColors);

        public IObservable<IEnumerable<StickerType>> ObservePredefinedStickers() =>
            Observable.Return(Enum.GetValues(typeof(StickerType)).Cast<StickerType>().ToList());

        /// <summary>
        /// AsObservable hides the subject, so values can only be pushed through
        /// OnPaintingSettingsChanged.
        /// </summary>
        public IObservable<PaintingSettings> ObserveLastUsedPaintingSettings() => _lastUsedPaintingSettings.AsObservable();

        public void OnPaintingSettingsChanged(PaintingSettings paintingSettings) => _lastUsedPaintingSettings.OnNext(paintingSettings);

        /// <summary>
        /// A new sticker of the type, its path 200 units wide at the origin.
        /// </summary>
        public ISkiaSticker GetSticker(StickerType stickerType)
        {
            // Each call makes a new path, so two stickers never share geometry.
            var path = new SKPath();
            switch (stickerType)
            {
                // The arrow is a shaft along y = 50 from x = 0 to 200. Two strokes from (150, 0)
                // and (150, 100) meet at the tip (200, 50). The path stays open.
                case StickerType.Arrow:
                    path.MoveTo(0, 50);
                    path.LineTo(200, 50);
                    path.MoveTo(150, 0);
                    path.LineTo(200, 50);
                    path.LineTo(150, 100);
                    break;
                case StickerType.Circle:
                    // The circle has centre (100, 100) and radius 100, so it fills the square from
                    // 0 to 200.
                    path.AddCircle(100, 100, 100);
                    break;
                case StickerType.Ellipse:
                    path.AddOval(new SKRect(0, 0, 200, 120));
                    break;
                case StickerType.RevisionCloud:
                    // Arcs bulging out along the sides of a rectangle.
                    for (var x = 0; x < 200; x += 40)
                    {
                        // Top and bottom get five arcs each, at x = 0, 40, …, 160. Each arc is 40
                        // wide and centred on y = 0 or y = 120, so the cloud spans 200 × 120, like
                        // the ellipse.
                        path.AddArc(new SKRect(x, -20, x + 40, 20), 180, 180);
                        path.AddArc(new SKRect(x, 100, x + 40, 140), 0, 180);
                    }
                    for (var y = 0; y < 120; y += 40)
                    {
                        // Left and right get three arcs each, at y = 0, 40 and 80, centred on x =
                        // 0 or x = 200.
                        path.AddArc(new SKRect(-20, y, 20, y + 40), 90, 180);
                        path.AddArc(new SKRect(180, y, 220, y + 40), 270, 180);
                    }
                    break;
            }

            // A type with no case gets an empty path.
            return new SkiaSticker(path);
        }

        private class SkiaSticker : ISkiaSticker
        {
            public SkiaSticker(SKPath path)
            {
                Path = path;
            }

            public SKPath Path { get; }

            /// <summary>
            /// Paint starts null until a caller assigns it.
            /// </summary>
            public SKPaint Paint { get; set; }
        }
    }
}
