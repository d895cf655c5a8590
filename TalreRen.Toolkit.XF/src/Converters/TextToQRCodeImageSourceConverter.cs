/*
 * Turns any bound value into its string, encodes it with ZXing's QRCodeWriter at Size by Size,
 * paints each module black or white into a SkiaSharp bitmap and returns the PNG bytes as an
 * ImageSource; null or empty text gives null.
 */
using System;
using System.Globalization;
using SkiaSharp;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;
using ZXing;
using ZXing.QrCode;

namespace TalreRen.Toolkit.XF.Converters
{
    /// <summary>
    /// Draws the text as a QR code image; empty text gives no image.
    /// </summary>
    public class TextToQRCodeImageSourceConverter : ValueConverterExtension, IValueConverter
    {
        public int Size { get; set; } = 256;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value?.ToString();
            if (string.IsNullOrEmpty(text))
                return null;

            var matrix = new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, Size, Size);
            using var bitmap = new SKBitmap(matrix.Width, matrix.Height);
            for (var y = 0; y < matrix.Height; y++)
                for (var x = 0; x < matrix.Width; x++)
                    bitmap.SetPixel(x, y, matrix[x, y] ? SKColors.Black : SKColors.White);

            var png = bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();
            // The bytes are kept, and each load opens a new MemoryStream over them, so the source
            // can be read more than once even though the bitmap has already been disposed.
            return ImageSource.FromStream(() => new System.IO.MemoryStream(png));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
