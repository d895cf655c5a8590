// Stands in for Xamarin.Controls' SignaturePadView: it keeps the strokes signed on it (LoadStrokes, or a caller
// signing with AddStroke) and GetImage draws them, scaled, in the stroke colour and width, over the pad's size.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Android.Content;
using Android.Views;
using SkiaSharp;

namespace Xamarin.Controls
{
    public partial class SignaturePadView : global::Android.Widget.RelativeLayout
    {
        private readonly List<PointF[]> _strokes = new List<PointF[]>();

        public SignaturePadView(Context context)
            : base(context)
        {
            SignatureLine = new View(context);
            AddView(SignatureLine);
        }

        public global::Android.Graphics.Color StrokeColor { get; set; } = global::Android.Graphics.Color.Black;

        public float StrokeWidth { get; set; } = 2;

        public string CaptionText { get; set; }

        public string ClearLabelText { get; set; }

        public string SignaturePromptText { get; set; }

        public View SignatureLine { get; }

        public GravityFlags Gravity { get; private set; }

        public IEnumerable<PointF[]> Strokes => _strokes.ToArray();

        public bool IsBlank => _strokes.All(s => s.Length == 0);

        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        public void LoadStrokes(PointF[][] strokes)
        {
            _strokes.Clear();
            _strokes.AddRange(strokes);
        }

        /// <summary>
        /// A user signing one stroke through the points.
        /// </summary>
        public void AddStroke(params PointF[] points) => _strokes.Add(points);

        public void Clear() => _strokes.Clear();

        /// <summary>
        /// The pad drawn at the scale: its background, then the strokes; null while the pad has no size.
        /// </summary>
        public global::Android.Graphics.Bitmap GetImage(float scale, bool shouldCrop, bool keepAspectRatio)
        {
            var width = (int)(Width * scale);
            var height = (int)(Height * scale);
            if (width <= 0 || height <= 0)
            {
                return null;
            }
            var bitmap = global::Android.Graphics.Bitmap.CreateBitmap(width, height, global::Android.Graphics.Bitmap.Config.Argb8888);
            using var canvas = new SKCanvas(bitmap.SKBitmap);
            if (Background is global::Android.Graphics.Drawables.ColorDrawable background)
            {
                canvas.Clear(ToSKColor(background.Color));
            }
            using var paint = new SKPaint { Color = ToSKColor(StrokeColor), StrokeWidth = StrokeWidth * scale, Style = SKPaintStyle.Stroke, IsAntialias = true, StrokeCap = SKStrokeCap.Round };
            foreach (var stroke in _strokes.Where(s => s.Length > 0))
            {
                using var path = new SKPath();
                path.MoveTo(stroke[0].X * scale, stroke[0].Y * scale);
                foreach (var point in stroke.Skip(1))
                {
                    path.LineTo(point.X * scale, point.Y * scale);
                }
                canvas.DrawPath(path, paint);
            }
            return bitmap;
        }

        private static SKColor ToSKColor(global::Android.Graphics.Color color) => new SKColor(color.R, color.G, color.B, color.A);
    }
}
