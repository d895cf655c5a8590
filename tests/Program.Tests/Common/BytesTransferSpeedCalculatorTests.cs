/*
 * Checks that MedianBytesTransferSpeedCalculator turns (elapsed time, total bytes) samples into
 * per-interval speeds and returns their median, so a single spike barely moves the result.
 */
using System;
using Common.IO.BytesTransferSpeedCalculator;
using Xunit;

namespace Program.Tests.Common
{
    public class BytesTransferSpeedCalculatorTests
    {
        [Fact]
        public void MedianCalculatorReturnsTheMedianOfTheIntervalSpeeds()
        {
            var calculator = new MedianBytesTransferSpeedCalculator(4);

            // The first sample has no earlier sample to form an interval with, so its expected
            // speed is 0.
            Assert.Equal(0, calculator.CalculateSpeed(TimeSpan.Zero, 0));
            calculator.CalculateSpeed(TimeSpan.FromSeconds(1), 100);
            calculator.CalculateSpeed(TimeSpan.FromSeconds(2), 300);

            // Intervals: 100 B/s, 200 B/s and a spike of 1000 B/s; the median damps the spike.
            Assert.Equal(200, calculator.CalculateSpeed(TimeSpan.FromSeconds(3), 1300));
        }
    }
}
