/*
 * Estimates transfer speed as the median of per-interval rates over a sliding window of recent
 * cumulative samples. Each call appends a (bytes, elapsed) point, dropping the oldest once the
 * window is full. It then computes bytes per second between each pair of neighbouring points and
 * returns their median, so a single burst or stall moves the result little.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Common.IO.BytesTransferSpeedCalculator
{
    public class MedianBytesTransferSpeedCalculator
        : BaseBytesTransferSpeedCalculator
    {
        private readonly int _speedCalculationDataPointCount;

        private readonly ConcurrentQueue<DataPoint> _speedCalculationDataPointQueue;

        public MedianBytesTransferSpeedCalculator(
            int speedCalculationDataPointCount = 10)
        {
            _speedCalculationDataPointCount = speedCalculationDataPointCount;
            _speedCalculationDataPointQueue = new ConcurrentQueue<DataPoint>();
        }

        public override double CalculateSpeed(
            TimeSpan ellapsedTime,
            ulong totalTransferedBytes)
        {
            // Dropping before adding keeps at most speedCalculationDataPointCount points, which
            // gives one fewer interval; a count of 1 or less leaves a single point and always
            // yields 0.
            if (_speedCalculationDataPointQueue.Count
                >= _speedCalculationDataPointCount)
            {
                _speedCalculationDataPointQueue.TryDequeue(out var _);
            }

            _speedCalculationDataPointQueue.Enqueue(
                new DataPoint(totalTransferedBytes, ellapsedTime));

            var speedCalculationIntervals = new List<double>();
            var dataPointArray = _speedCalculationDataPointQueue.ToArray();
            for (int index = 0; index < dataPointArray.Length - 1; index++)
            {
                var currentDataPoint = dataPointArray[index];
                var nextDataPoint = dataPointArray[index + 1];
                var transferredBytesOverTimeFrame =
                    nextDataPoint.TotalTransferredBytes
                    - currentDataPoint.TotalTransferredBytes;
                var timeFrame =
                    nextDataPoint.EllapsedTime
                    - currentDataPoint.EllapsedTime;
                var value = transferredBytesOverTimeFrame / timeFrame.TotalSeconds;

                // Two points with identical time and bytes give 0/0, which is NaN, and are
                // skipped.
                if (!double.IsNaN(value))
                {
                    speedCalculationIntervals.Add(value);
                }
            }

            // Fewer than two points, or only NaN intervals, mean that no rate is known yet.
            if (!speedCalculationIntervals.Any())
            {
                return 0;
            }

            return GetMedian(speedCalculationIntervals);
        }

        private double GetMedian(IEnumerable<double> xs)
        {
            var sortedList = xs.OrderBy(x => x).ToList();
            // With 3 rates, n = 1, so both indices are 1 and the middle value is returned; with 4
            // rates, n = 1.5, giving indices 1 and 2, whose average is returned.
            var n = (sortedList.Count - 1) / 2.0;
            return (sortedList[(int)n] + sortedList[(int)(n + 0.5)]) / 2.0;
        }

        private struct DataPoint
        {
            public readonly ulong TotalTransferredBytes;
            public readonly TimeSpan EllapsedTime;

            public DataPoint(ulong totalTransferredBytes, TimeSpan ellapsedTime)
            {
                TotalTransferredBytes = totalTransferredBytes;
                EllapsedTime = ellapsedTime;
            }
        }
    }
}
