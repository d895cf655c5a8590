/*
 * Builds a small ONNX model byte by byte in protobuf wire format, then checks the ONNX
 * classification service and its image processor against it. Model() nests the output of the
 * Varint, Number, Message and Text helpers into one graph. The service reads that graph through a
 * stream factory whose call count shows how often the model is loaded. Picture() makes a solid
 * orange PNG, so every pixel keeps the same colour after any crop or scale.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ApplicationService.AI.Nsfw;
using ApplicationService.Contract.AI;
using Common.Caching.Memory;
using Microsoft.ML.OnnxRuntime;
using SkiaSharp;
using Xunit;

namespace Program.Tests.ApplicationService
{
    /// <summary>
    /// Picture classification with a tiny ONNX model made here: whatever the picture, it answers
    /// Drawings 0.1, Hentai 0.05, Neutral 0.6, Porn 0.1, Sexy 0.15.
    /// </summary>
    public class NsfwClassificationTests
    {
        /// <summary>
        /// Protobuf base-128 varint, low seven bits first, with the top bit set on every byte but
        /// the last. For 300, the low bits 0x2C with 0x80 give 0xAC, then 300 &gt;&gt; 7 = 2 gives
        /// 0x02. The do-while writes a single 0x00 for zero.
        /// </summary>
        private static byte[] Varint(long value)
        {
            var bytes = new List<byte>();
            do
            {
                bytes.Add((byte)((value & 0x7F) | (value > 0x7F ? 0x80 : 0)));
                value >>= 7;
            }
            while (value > 0);
            return bytes.ToArray();
        }

        /// <summary>
        /// Key with wire type 0 (field &lt;&lt; 3) followed by the varint value; Number(1, 7) gives
        /// 0x08 0x07.
        /// </summary>
        private static byte[] Number(int field, long value) => Varint(field << 3).Concat(Varint(value)).ToArray();

        private static byte[] Message(int field, params byte[][] parts)
        {
            var body = parts.SelectMany(p => p).ToArray();
            // Wire type 2 is the key, the body length as a varint, then the concatenated parts, so
            // nested messages are built from the inside out.
            return Varint((field << 3) | 2).Concat(Varint(body.Length)).Concat(body).ToArray();
        }

        private static byte[] Text(int field, string text) => Message(field, Encoding.UTF8.GetBytes(text));

        /// <summary>
        /// A named value description: the name in field 1 and, two messages deeper, a number
        /// followed by one submessage per dimension.
        /// </summary>
        private static byte[] FloatTensorInfo(int field, string name, params long[] dims) =>
            Message(field, Text(1, name), Message(2, Message(1, Number(1, 1), Message(2, dims.Select(d => Message(1, Number(1, d))).ToArray()))));

        /// <summary>
        /// An ONNX model (protobuf) with one image input and a Constant node giving the five scores.
        /// </summary>
        private static byte[] Model()
        {
            // The five floats become 20 raw bytes in BitConverter byte order.
            var scores = new[] { 0.1f, 0.05f, 0.6f, 0.1f, 0.15f }.SelectMany(BitConverter.GetBytes).ToArray();
            var constant = Message(1, Text(2, "scores"), Text(4, "Constant"),
                Message(5, Text(1, "value"), Message(5, Number(1, 1), Number(1, 5), Number(2, 1), Message(9, scores)), Number(20, 4)));
            return Number(1, 7).Concat(Message(8, Number(2, 13)))
                .Concat(Message(7, constant, Text(2, "nsfw"), FloatTensorInfo(11, "input", 1, 224, 224, 3), FloatTensorInfo(12, "scores", 1, 5))).ToArray();
        }

        private static byte[] Picture(int width, int height)
        {
            using var bitmap = new SKBitmap(width, height);
            bitmap.Erase(SKColors.Orange);
            return SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100).ToArray();
        }

        [Fact]
        public async Task PictureScoresFoldIntoSafeAndUnsafe()
        {
            var modelReads = 0;
            var service = new OnnxNsfwClassificationService(() =>
            {
                // Counts each model load; the last assert expects one load for two predictions, so
                // the second call must reuse the cached session.
                modelReads++;
                return new MemoryStream(Model());
            }, new MemoryCache<InferenceSession>());

            var first = (await service.PredictImageAsync(new MemoryStream(Picture(448, 672)))).ToDictionary(p => p.Label, p => p.Confidence);
            // A 30 by 20 picture, smaller than the 224 square, must still yield both labels.
            var second = await service.PredictImageAsync(new MemoryStream(Picture(30, 20)));

            // The two labels share all five scores, 0.7 + 0.3 = 1; precision 4 absorbs float
            // rounding in the sums.
            Assert.Equal(0.7f, first[NsfwLabel.SafeForWork], 4);
            Assert.Equal(0.3f, first[NsfwLabel.NotSafeForWork], 4);
            Assert.Equal(2, second.Count());
            Assert.Equal(1, modelReads);
        }

        [Fact]
        public void PicturesAreCroppedToTheModelSquareAndScaledToOne()
        {
            var processor = new NsfwImageProcessor();

            var image = processor.PreprocessSourceImage(Picture(448, 672));
            var tensor = processor.GetTensorForImage(image);

            Assert.Equal((224, 224), (image.Width, image.Height));
            // Batch 1, then height, width and three channels last.
            Assert.Equal(new[] { 1, 224, 224, 3 }, tensor.Dimensions.ToArray());
            // Channel 0 holds red scaled from 0..255 to 0..1; because the picture is one colour,
            // any pixel such as (100, 100) will do.
            Assert.Equal(SKColors.Orange.Red / 255f, tensor[0, 100, 100, 0], 3);
        }
    }
}
