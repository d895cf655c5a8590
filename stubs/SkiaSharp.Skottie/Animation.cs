// Stands in for SkiaSharp.Skottie's Animation: reads a Lottie file's size, frame rate and length,
// and keeps the time it is sought to; it draws no frames.
using System;
using System.IO;
using System.Text.Json;

namespace SkiaSharp.Skottie
{
    public class Animation : IDisposable
    {
        private Animation(double fps, double frames, SKSize size)
        {
            Fps = fps;
            Duration = TimeSpan.FromSeconds(frames / fps);
            Size = size;
        }

        public double Fps { get; }

        public TimeSpan Duration { get; }

        public SKSize Size { get; }

        /// <summary>
        /// Where the animation stands, in seconds from its start.
        /// </summary>
        public double Time { get; private set; }

        /// <summary>
        /// Reads the Lottie JSON (fr, ip, op, w, h); false when the stream holds no such animation.
        /// </summary>
        public static bool TryCreate(Stream stream, out Animation animation)
        {
            animation = null;
            try
            {
                using var document = JsonDocument.Parse(stream);
                var root = document.RootElement;
                var fps = root.GetProperty("fr").GetDouble();
                var frames = root.GetProperty("op").GetDouble() - root.GetProperty("ip").GetDouble();
                if (fps <= 0 || frames < 0)
                {
                    return false;
                }

                animation = new Animation(fps, frames, new SKSize(root.GetProperty("w").GetSingle(), root.GetProperty("h").GetSingle()));
                return true;
            }
            catch (Exception e) when (e is JsonException or InvalidOperationException or System.Collections.Generic.KeyNotFoundException or FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Goes to a point given as a fraction of the whole animation, 0 to 1.
        /// </summary>
        public void Seek(double percent) => Time = Math.Clamp(percent, 0, 1) * Duration.TotalSeconds;

        public void SeekFrameTime(double seconds) => Time = Math.Clamp(seconds, 0, Duration.TotalSeconds);

        /// <summary>
        /// Draws the current frame into the rectangle; no frames are drawn here.
        /// </summary>
        public void Render(SKCanvas canvas, SKRect dst)
        {
        }

        public void Dispose()
        {
        }
    }
}
