using Microsoft.ML.OnnxRuntime.Tensors;
using SkiaSharp;

namespace ApplicationService.AI.Nsfw
{
    /// <summary>
    /// Decodes an encoded image and turns it into the input tensor of a model; subclasses say how
    /// the picture is prepared and laid out.
    /// </summary>
    public abstract class SkiaSharpImageProcessor<TPrediction, TTensor>
    {
        public SKBitmap PreprocessSourceImage(byte[] sourceImage)
        {
            using var bitmap = SKBitmap.Decode(sourceImage);

            return OnPreprocessSourceImage(bitmap);
        }

        public Tensor<TTensor> GetTensorForImage(SKBitmap image)
        {
            return OnGetTensorForImage(image);
        }

        protected abstract SKBitmap OnPreprocessSourceImage(SKBitmap sourceImage);

        protected abstract Tensor<TTensor> OnGetTensorForImage(SKBitmap image);
    }
}
