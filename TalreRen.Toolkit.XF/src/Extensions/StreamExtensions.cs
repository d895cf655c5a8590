/*
 * Copies a stream's remaining bytes into an array, and wraps seeking in calls that report failure
 * as false instead of throwing.
 */
using System;
using System.IO;

namespace TalreRen.Toolkit.XF.Extensions
{
    public static class StreamExtensions
    {
        public static byte[] ToByteArray(this Stream stream, int bufferSize = 1024)
        {
            if (bufferSize <= 0)
                throw new ArgumentOutOfRangeException(nameof(bufferSize));

            var buffer = new byte[bufferSize];

            using (var ms = new MemoryStream())
            {
                int read;
                // Reads from the current position to the end, writing only the bytes each Read
                // returned; a 2500-byte stream with the default buffer takes reads of 1024, 1024
                // and 452, then 0 ends the loop.
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }

                if (stream.CanSeek)
                    stream.Position = 0;

                return ms.ToArray();
            }
        }

        public static bool TrySeek(this Stream stream, long position)
        {
            if (!stream.CanSeek)
                return false;

            try
            {
                // Also false when Seek lands elsewhere or throws any exception.
                return stream.Seek(position, SeekOrigin.Begin) == position;
            }
            catch
            {
                return false;
            }
        }

        public static bool TrySeekOrigin(this Stream stream)
            => stream.TrySeek(0);
    }
}
