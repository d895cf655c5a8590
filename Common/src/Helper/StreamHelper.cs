/*
 * Copies a stream from its current position to the end into a new byte array, reading bufferSize
 * bytes at a time, then rewinds seekable streams to position 0; the stream stays open for the
 * caller.
 */
using Common.Extension;
using System;
using System.IO;

namespace Common.Helper
{
    public static class StreamHelper
    {
        public static byte[] ToByteArray(Stream stream, int bufferSize = 1024)
        {
            stream.AssertNotNull(nameof(stream));
            if (bufferSize <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(bufferSize));
            }

            byte[] buffer = new byte[bufferSize];
            using (var ms = new MemoryStream())
            {
                int bytesRead;
                while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, bytesRead);
                }

                if (stream.CanSeek)
                {
                    stream.Position = 0;
                }

                return ms.ToArray();
            }
        }
    }
}
