using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Common.IO;
using Common.IO.BytesTransferSpeedCalculator;

namespace Common.Extension
{
    /// <summary>
    ///     Contains <see cref="Stream" /> extensions.
    /// </summary>
    public static class StreamExtensions
    {
        #region Classes

        /// <summary>
        ///     Universal self-implemented Progress type
        /// </summary>
        /// <typeparam name="T">Type of the reported progress value</typeparam>
        private class LambdaProgress<T> : IProgress<T>
        {
            #region Fields

            /// <summary>
            /// A null action turns every report into a no-op.
            /// </summary>
            private readonly Action<T> _action;

            #endregion

            #region Constructors

            /// <summary>
            ///     Initializes a new instance of the <see cref="Common.Extension.StreamExtensions.LambdaProgress{T}" /> class.
            /// </summary>
            /// <param name="action">Delegate which is invoked when a new progress is reported</param>
            public LambdaProgress(Action<T> action)
                => _action = action;

            #endregion

            #region Methods

            public void Report(T value)
                => _action?.Invoke(value);

            #endregion
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Asynchronously copies the <paramref name="source" /> stream to the <paramref name="destination" /> stream with a progress update
        ///     and a possibility to cancel the operation.
        /// </summary>
        /// <param name="source">Copy operation source</param>
        /// <param name="destination">Copy operation target</param>
        /// <param name="progress">Optional progress implementation</param>
        /// <param name="cancellationToken">Cancellation token to abort the copy process</param>
        /// <param name="bufferSize">Size of buffer which is used within the copy-process</param>
        public static async Task CopyToAsync(this Stream source, Stream destination, IProgress<long> progress,
            CancellationToken cancellationToken = default(CancellationToken), int bufferSize = 4096)
        {
            // bufferSize must be positive; the same buffer is reused for every read.
            var buffer = new byte[bufferSize];
            long totalRead = 0;
            int bytesRead;
            // Cancellation is checked by the read and write and again after each write, so no
            // progress is reported for a chunk after cancellation.
            while ((bytesRead = await source.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
            {
                await destination.WriteAsync(buffer, 0, bytesRead, cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();
                totalRead += bytesRead;
                // Reports the cumulative byte count, not the size of the chunk.
                progress?.Report(totalRead);
            }
        }

        /// <summary>
        ///     Asynchronously copies the <paramref name="source" /> stream to the <paramref name="destination" /> stream with a
        ///     bytes/second update
        ///     and a possibility to cancel the operation.
        /// </summary>
        /// <remarks>
        ///     The <paramref name="statHandler"/> will be called once right at the beginning with the bytes/second of <c>0</c>
        /// </remarks>
        /// <param name="source">Copy operation source</param>
        /// <param name="destination">Copy operation target</param>
        /// <param name="statHandler">
        /// 	Handler which is called once per second while the operation is running.
        /// 	At the end of the operation, which can be due to a cancellation or finish,
        /// 	it will be called once with the bytes/second of <c>0</c>.
        /// </param>
        /// <param name="cancellationToken">Cancellation token to abort the copy process</param>
        /// <param name="expectedLength">The total number of bytes which is expected to be read (will be passed through the <see cref="BytesTransferStat" />)</param>
        /// <param name="updateFrequency">How often to update progress. Default is once per second.</param>
        /// <param name="bufferSize">Size of buffer which is used within the copy-process</param>
        public static async Task CopyToAsync(this Stream source, Stream destination, Action<BytesTransferStat> statHandler,
            CancellationToken cancellationToken = default(CancellationToken), ulong? expectedLength = null, int updateFrequency = 1, int bufferSize = 4096)
        {
            var lambdaProgress = new LambdaProgress<BytesTransferStat>(statHandler);
            // Speed is a median over the last 10 samples, which smooths out single slow or fast
            // chunks.
            var cachedBytesTransferSpeedCalculator = new CacheBytesTransferSpeedCalculatorDecorator(new MedianBytesTransferSpeedCalculator(10));
            // An updateFrequency of 2 gives a 0.5 second interval; zero divides to infinity and
            // TimeSpan.FromSeconds throws.
            var bufferedBytesTransferSpeedCalculator = new BufferingBytesTransferSpeedCalculatorDecorator(TimeSpan.FromSeconds(1d / updateFrequency),
                cachedBytesTransferSpeedCalculator);
            var progress = new BytesTransferProgressAdapter(lambdaProgress, bufferedBytesTransferSpeedCalculator)
            {
                ExpectedLength = expectedLength,
            };

            // Disposing the progress adapter emits the final zero bytes-per-second report the
            // caller is promised, even on cancellation or failure.
            using (progress)
            using (bufferedBytesTransferSpeedCalculator)
            {
                // Reports once before any bytes are copied, giving the initial zero-speed update.
                progress.Start(); // Update frequency immediately
                await source.CopyToAsync(destination, progress, cancellationToken, bufferSize);
            }
        }
        #endregion
    }
}
