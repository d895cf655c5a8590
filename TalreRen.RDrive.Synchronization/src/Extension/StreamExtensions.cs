using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Extension
{
    /// <summary>
    /// Stream helpers used during file transfers.
    /// </summary>
    internal static class StreamExtensions
    {
        /// <summary>
        /// Copies content to stream and send progress updates.
        /// It won't close the destination stream.
        ///
        /// Note: It might negatively impact synchronization performance (especially with big download)
        ///       if you don't provide a source stream ready to read the content
        ///        e.g.: a source stream opened to a file.
        /// </summary>
        /// <param name="source">The source stream.</param>
        /// <param name="destination">The destination stream.</param>
        /// <param name="progress">The progress value.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="bufferSize">The buffer size.</param>
        public static async Task CopyToAsync(this Stream source, Stream destination, IProgress<long> progress, CancellationToken cancellationToken = default, int bufferSize = 4096)
        {
            // The buffer is reused for every read, so memory stays at bufferSize whatever the
            // stream length.
            byte[] buffer = new byte[bufferSize];
            long totalRead = 0;
            int bytesRead;
            // Stops when a read returns 0, meaning the end of the source.
            while ((bytesRead = await source.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
            {
                await destination.WriteAsync(buffer, 0, bytesRead, cancellationToken);
                // Checked after the write, so a cancel seen here still lets the last chunk be
                // written first.
                cancellationToken.ThrowIfCancellationRequested();
                totalRead += bytesRead;
                // Reports the running total, not the chunk size, e.g. reads of 4096 and 1000 bytes
                // report 4096 then 5096.
                progress.Report(totalRead);
            }
        }

        /// <summary>
        /// Reads all the bytes from stream.
        /// </summary>
        /// <remarks>
        /// It resets stream position if the provided stream can seek.
        /// </remarks>.
        public static byte[] ToByteArray(this Stream stream, int bufferSize = 1024)
        {
            stream.AssertNotNull(nameof(stream));
            // A zero buffer would make Read return 0 at once and give an empty result, so it is
            // rejected.
            if (bufferSize <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(bufferSize));
            }

            var buffer = new byte[bufferSize];

            using var ms = new MemoryStream();
            int read;
            // Reads from the current position, not from the start.
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                ms.Write(buffer, 0, read);
            }

            if (stream.CanSeek)
            {
                // Rewinds afterwards so the caller can read the stream again; a non-seekable
                // stream stays at its end.
                stream.Position = 0;
            }

            return ms.ToArray();
        }
    }
}
