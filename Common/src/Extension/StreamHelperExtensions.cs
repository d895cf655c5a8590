using System.IO;

using Common.Helper;

namespace Common.Extension
{
    /// <summary>
    ///     Contains extensions for <see cref="StreamHelper"/>
    /// </summary>
    public static class StreamHelperExtensions
    {
        /// <summary>
        ///     Converts the given stream into a byte array
        /// </summary>
        /// <param name="stream">Source stream which will be converted</param>
        /// <param name="bufferSize">Size of the copy buffer</param>
        /// <returns>Converted array from the source stream</returns>
        public static byte[] ToByteArray(this Stream stream, int bufferSize = 1024)
            => StreamHelper.ToByteArray(stream, bufferSize);

        /// <summary>
        ///     Tries to seek in the given stream with the given position.
        /// </summary>
        /// <remarks>
        ///     The seek operations is only performed, when the <paramref name="stream" />
        ///     is seekable (<see cref="Stream.CanSeek" />).
        ///     No other exception than a <see cref="IOException" />s and <see cref="ObjectDisposedException" />s are thrown.
        /// </remarks>
        /// <param name="stream">To be seeked stream</param>
        /// <param name="position">Position to which should be seeked to.</param>
        /// <returns>Returns true, when the stream can be seeked and false otherwise</returns>
        public static bool TrySeek(this Stream stream, long position)
        {
            stream.AssertNotNull(nameof(stream));

            // Non-seekable streams return false without attempting a seek.
            if (!stream.CanSeek)
                return false;

            try
            {
                // Counts as success only if the stream lands exactly on the requested position.
                return stream.Seek(position, SeekOrigin.Begin) == position;
            }
            catch
            {
                // Every exception is swallowed here, so a failed seek reports false rather than
                // throwing.
                return false;
            }
        }

        /// <summary>
        ///     Tries to seek in the given stream to the position <c>0</c>
        ///     the <paramref name="stream" /> is seekable (<see cref="Stream.CanSeek" />).
        ///     No other exception than a <see cref="IOException" />s and <see cref="ObjectDisposedException" />s are thrown.
        /// </summary>
        /// <remarks>The seek operations is only performed, when</remarks>
        /// <param name="stream">To be seeked stream</param>
        /// <returns>Returns true, when the stream can be seeked and false otherwise</returns>
        public static bool TrySeekOrigin(this Stream stream) => TrySeek(stream, 0);
    }
}
