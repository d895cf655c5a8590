/*
 * Remembers only the most recent call. If the elapsed time and byte count equal those of the
 * previous call, the stored speed is returned without calling the inner calculator; any different
 * pair replaces the remembered one.
 */
using System;
using Common.Extension;

namespace Common.IO.BytesTransferSpeedCalculator
{
    public class CacheBytesTransferSpeedCalculatorDecorator
        : BaseBytesTransferSpeedCalculator
    {
        private readonly IBytesTransferSpeedCalculator _innerBytesTransferSpeedCalculator;
        private double _lastSpeedValue;
        private (TimeSpan, ulong)? _lastReportValue;

        public CacheBytesTransferSpeedCalculatorDecorator(
            IBytesTransferSpeedCalculator innerBytesTransferSpeedCalculator)
        {
            innerBytesTransferSpeedCalculator.AssertNotNull(
                nameof(innerBytesTransferSpeedCalculator));

            _innerBytesTransferSpeedCalculator = innerBytesTransferSpeedCalculator;
        }

        public override double CalculateSpeed(
            TimeSpan ellapsedTime,
            ulong totalTransferedBytes)
        {
            // For example, (2s, 500) followed by (2s, 500) reaches the inner calculator once, and
            // a following (3s, 500) reaches it again; the nullable tuple makes the first call
            // always compute.
            if (_lastReportValue.HasValue
                && _lastReportValue.Value.Item1 == ellapsedTime
                && _lastReportValue.Value.Item2 == totalTransferedBytes
            )
            {
                return _lastSpeedValue;
            }

            _lastReportValue = new ValueTuple<TimeSpan, ulong>(
                ellapsedTime,
                totalTransferedBytes);
            _lastSpeedValue = _innerBytesTransferSpeedCalculator.CalculateSpeed(
                ellapsedTime,
                totalTransferedBytes);

            return _lastSpeedValue;
        }
    }
}
