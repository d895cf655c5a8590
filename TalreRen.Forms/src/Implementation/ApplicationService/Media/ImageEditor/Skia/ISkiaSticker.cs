/*
 * A SkiaSharp sticker, made of a read-only path and a replaceable paint.
 */
using SkiaSharp;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia
{
    public interface ISkiaSticker
    {
        SKPath Path { get; }

        SKPaint Paint { get; set; }
    }
}
