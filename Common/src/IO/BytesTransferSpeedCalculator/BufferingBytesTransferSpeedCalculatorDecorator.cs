/*
 * Separates speed calculation from reporting. CalculateSpeed only records the latest elapsed-time
 * and byte-count pair and returns the speed computed at the last timer tick. A System.Timers timer
 * recalculates through the inner calculator at the buffering interval on a pool thread. The timer
 * starts on the first call, so results are 0 until the first tick.
 */
using Common.Extension;
using System;
using System.Timers;

namespace Common.IO.BytesTransferSpeedCalculator
{
    public class BufferingBytesTransferSpeedCalculatorDecorator
        : BaseBytesTransferSpeedCalculator
    {
        private readonly IBytesTransferSpeedCalculator _innerBytesTransferSpeedCalculator;
        private double _lastSpeedValue;

        private (TimeSpan, ulong) _lastReportValue;
        private Timer _timer;
        private readonly object _lock;


        public BufferingBytesTransferSpeedCalculatorDecorator(
            TimeSpan bufferingTimeSpan,
            IBytesTransferSpeedCalculator innerBytesTransferSpeedCalculator)
        {
            innerBytesTransferSpeedCalculator.AssertNotNull(
                nameof(innerBytesTransferSpeedCalculator));

            _innerBytesTransferSpeedCalculator = innerBytesTransferSpeedCalculator;
            // System.Timers.Timer rejects a non-positive interval, so bufferingTimeSpan must be
            // greater than zero.
            _timer = new Timer(bufferingTimeSpan.TotalMilliseconds)
            {
                AutoReset = true,
                Enabled = false
            };
            _timer.Elapsed += OnTimerTick;
            _lock = new object();
        }

        public override double CalculateSpeed(
            TimeSpan ellapsedTime,
            ulong totalTransferedBytes)
        {
            if (!_timer.Enabled)
            {
                _timer.Start();
            }

            lock (_lock)
            {
                _lastReportValue = (ellapsedTime, totalTransferedBytes);
            }

            return _lastSpeedValue;
        }

        public override void Dispose()
        {
            base.Dispose();

            _timer.Stop();
            _timer.Elapsed -= OnTimerTick;
            _timer.Dispose();
        }

        private void OnTimerTick(object sender, ElapsedEventArgs e)
        {
            lock (_lock)
            {
                // Each tick reuses the most recent pair even when nothing new was reported, so the
                // inner calculator may see the same input repeatedly.
                var (ellapsedTime, totalTransferedBytes) = _lastReportValue;
                _lastSpeedValue = _innerBytesTransferSpeedCalculator.CalculateSpeed(
                    ellapsedTime,
                    totalTransferedBytes);
            }
        }
    }
}
