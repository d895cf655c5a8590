/*
 * Turns raw byte counts reported through IProgress<long> or IProgress<ulong> into
 * BytesTransferStat snapshots forwarded to a stat progress sink. Start restarts the stopwatch
 * whose elapsed time, together with each reported count, feeds the speed calculator. Finish stops
 * the clock and stores a Stopped snapshot keeping the last count and speed without reporting it to
 * the sink, then disposes the calculator. Dispose simply calls Finish.
 */
using Common.Extension;
using Common.IO.BytesTransferSpeedCalculator;
using System;
using System.Diagnostics;

namespace Common.IO
{
    public class BytesTransferProgressAdapter
        : IProgress<ulong>, IProgress<long>, IDisposable
    {
        private readonly IBytesTransferSpeedCalculator _bytesTransferSpeedCalculator;
        private readonly IProgress<BytesTransferStat> _bytesTransferStatProgress;
        private object _lock;
        private ulong? _expectedLength;
        private BytesTransferStat _lastBytesTransferStat;
        private Stopwatch _stopwatch;

        public BytesTransferProgressAdapter(
            IProgress<BytesTransferStat> bytesTransferStatProgress,
            IBytesTransferSpeedCalculator bytesTransferSpeedCalculator)
        {
            bytesTransferStatProgress.AssertNotNull(nameof(bytesTransferStatProgress));
            bytesTransferSpeedCalculator.AssertNotNull(nameof(bytesTransferSpeedCalculator));

            _bytesTransferStatProgress = bytesTransferStatProgress;
            _bytesTransferSpeedCalculator = bytesTransferSpeedCalculator;
            _lock = new object();
            _stopwatch = new Stopwatch();
            _lastBytesTransferStat = BytesTransferStat.Zero;
        }

        /// <summary>
        /// Write-once: after a non-null value is stored, later assignments are ignored without
        /// error, while assigning null leaves it open to be set again.
        /// </summary>
        public ulong? ExpectedLength
        {
            get { return _expectedLength; }
            set
            {
                if (_expectedLength.HasValue)
                {
                    return;
                }

                _expectedLength = value;
            }
        }

        public BytesTransferStat LastBytesTransferStat
        {
            get { return _lastBytesTransferStat; }
        }

        public void Report(long value)
        {
            Report((ulong)value);
        }

        public void Report(ulong value)
        {
            // Read before locking; if Start was never called, the stopwatch is idle and the
            // elapsed time is zero.
            var elapsedTime = _stopwatch.Elapsed;

            lock (_lock)
            {
                // Each report replaces the whole snapshot; TotalBytes takes ExpectedLength as it
                // stands now, so a length set later appears only in later reports.
                _lastBytesTransferStat = new BytesTransferStat
                {
                    BytesTransferStatus = BytesTransferStatus.Transferring,
                    TotalBytes = _expectedLength,
                    TransferredBytes = value,
                    ElapsedTime = elapsedTime,
                    TransferSpeed =
                        _bytesTransferSpeedCalculator.CalculateSpeed(elapsedTime, value)
                };
            }

            _bytesTransferStatProgress.Report(_lastBytesTransferStat);
        }

        public void Start()
        {
            lock (_lock)
            {
                // Restart zeroes the elapsed time, so calling Start again times a new transfer
                // from zero.
                _stopwatch.Restart();
            }
        }

        public void Finish()
        {
            lock (_lock)
            {
                _stopwatch.Stop();
                _lastBytesTransferStat = new BytesTransferStat
                {
                    BytesTransferStatus = BytesTransferStatus.Stopped,
                    TotalBytes = _expectedLength,
                    TransferredBytes = _lastBytesTransferStat.TransferredBytes,
                    ElapsedTime = _stopwatch.Elapsed,
                    TransferSpeed = _lastBytesTransferStat.TransferSpeed
                };

                // Disposing here lets calculators that own a timer, such as the buffering
                // decorator, stop their work once the transfer ends.
                _bytesTransferSpeedCalculator.Dispose();
            }
        }

        public void Dispose()
        {
            Finish();
        }
    }
}
