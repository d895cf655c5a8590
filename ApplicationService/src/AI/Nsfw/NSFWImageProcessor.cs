/*
 * Turns a bitmap of any size into the input tensor an image model expects. The preprocessing
 * override scales the source and center-crops it to 224 by 224. The tensor override copies that
 * bitmap's pixels into a 1x224x224x3 float tensor. The tensor step indexes by the bitmap's own
 * coordinates, so it depends on receiving the preprocessed image.
 */
using Microsoft.ML.OnnxRuntime.Tensors;
using SkiaSharp;
using System;

namespace ApplicationService.AI.Nsfw
{
    public class NsfwImageProcessor : SkiaSharpImageProcessor<NsfwPrediction, float>
    {
        private const int _requiredHeight = 224;
        private const int _requiredWidth = 224;

        protected override SKBitmap OnPreprocessSourceImage(SKBitmap sourceImage)
        {
            // Scales so the shorter side becomes 224; for a 448x896 source the scale is 0.5,
            // giving 224x448.
            var scale = (float)Math.Min(_requiredWidth, _requiredHeight) / Math.Min(sourceImage.Width, sourceImage.Height);
            using var resizedImage = sourceImage.Resize(new SKImageInfo((int)Math.Ceiling(scale * sourceImage.Width), (int)Math.Ceiling(scale * sourceImage.Height)),
                                                        SKFilterQuality.High);

            // Only the overflow on the longer side is cropped, and halving it centers the window,
            // so the 224x448 example is read from row 112 downward.
            var widthDifference = Math.Max(resizedImage.Width - _requiredWidth, 0);
            var heightDifference = Math.Max(resizedImage.Height - _requiredHeight, 0);
            var leftCorner = widthDifference == 0 ? 0 : widthDifference / 2;
            var topCorner = heightDifference == 0 ? 0 : heightDifference / 2;

            var subsetRect = SKRectI.Create(new SKPointI(leftCorner, topCorner), new SKSizeI(_requiredWidth, _requiredHeight));
            
            using var resizedImageInMemory = SKImage.FromBitmap(resizedImage);
            using var subsetImage = resizedImageInMemory.Subset(subsetRect);
            
            return SKBitmap.FromImage(subsetImage);
        }
        protected override Tensor<float> OnGetTensorForImage(SKBitmap image)
        {
            // The layout is batch, row, column, channel, with red, green and blue in that order,
            // each byte divided by 255 so it falls in the range 0 to 1.
            var outputTensor = new DenseTensor<float>(new[] { 1, _requiredHeight, _requiredWidth, 3 });
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    var pixel = image.GetPixel(x, y);
                    outputTensor[0, y, x, 0] = pixel.Red / 255f;
                    outputTensor[0, y, x, 1] = pixel.Green / 255f;
                    outputTensor[0, y, x, 2] = pixel.Blue / 255f;
                }
            }

            return outputTensor;
        }

        public NsfwImageProcessor()
        {
        }
    }

    public class NsfwPrediction
    {
        public Label Label { get; set; }
        public float Confidence { get; set; }
    }
}
