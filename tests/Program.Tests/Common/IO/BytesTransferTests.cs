/*
 * Checks the byte transfer reporting: BytesTransferProgressAdapter turns byte counts into
 * BytesTransferStat reports. CacheBytesTransferSpeedCalculatorDecorator asks its inner calculator
 * again only when the elapsed time changes, and BytesTransferStat derives a ratio and a remaining
 * time. CountingCalculator returns 100, 200 and so on, so the speed in each stat shows how often
 * the inner calculator was called.
 */
using System;
using System.Collections.Generic;
using Common.IO;
using Common.IO.BytesTransferSpeedCalculator;
using Xunit;

namespace Program.Tests.Common.IO
{
    public class BytesTransferTests
    {
        private class CountingCalculator : BaseBytesTransferSpeedCalculator
        {
            public int Calls;

            /// <summary>
            /// Each call returns 100 times the number of calls made so far.
            /// </summary>
            public override double CalculateSpeed(TimeSpan ellapsedTime, ulong totalTransferedBytes) => ++Calls * 100;
        }

        [Fact]
        public void TheAdapterReportsTransfersAgainstTheFirstExpectedLengthAndStopsOnFinish()
        {
            var stats = new List<BytesTransferStat>();
            var inner = new CountingCalculator();
            var adapter = new BytesTransferProgressAdapter(new Progress(stats.Add), new CacheBytesTransferSpeedCalculatorDecorator(inner)) { ExpectedLength = 1000 };
            // The stat below still shows 1000, so setting ExpectedLength a second time does not
            // replace the first value.
            adapter.ExpectedLength = 5;

            adapter.Start();
            // A single Report gives a single Transferring stat whose speed, 100, comes from the
            // first call to the inner calculator.
            adapter.Report(250L);
            // Finish sends nothing through the progress object, but it sets LastBytesTransferStat
            // to Stopped with the last byte count.
            adapter.Finish();

            var stat = Assert.Single(stats);
            Assert.Equal((BytesTransferStatus.Transferring, 1000UL, 250UL, 100d), (stat.BytesTransferStatus, stat.TotalBytes.Value, stat.TransferredBytes, stat.TransferSpeed));
            Assert.Equal((BytesTransferStatus.Stopped, 250UL), (adapter.LastBytesTransferStat.BytesTransferStatus, adapter.LastBytesTransferStat.TransferredBytes));
        }

        [Fact]
        public void TheCacheAsksTheInnerCalculatorOncePerSample()
        {
            var inner = new CountingCalculator();
            var cache = new CacheBytesTransferSpeedCalculatorDecorator(inner);

            cache.CalculateSpeed(TimeSpan.FromSeconds(1), 10);
            // The same elapsed time returns the cached 100 without a new inner call.
            Assert.Equal(100, cache.CalculateSpeed(TimeSpan.FromSeconds(1), 10));
            // A new elapsed time makes the second inner call, which returns 200.
            Assert.Equal(200, cache.CalculateSpeed(TimeSpan.FromSeconds(2), 10));
        }

        [Fact]
        public void AStatGivesTheRatioAndTheRemainingTimeUntilItOvershoots()
        {
            var stat = new BytesTransferStat { TotalBytes = 1000, TransferredBytes = 250, TransferSpeed = 50 };
            // 250 / 1000 = 0.25, and (1000 - 250) / 50 = 15 seconds.
            Assert.Equal((0.25, TimeSpan.FromSeconds(15)), (stat.TransferredRatio.Value, stat.RemainingTime.Value));

            // Once more bytes have been transferred than the total, the ratio is capped at 1 and
            // the remaining time becomes null.
            stat.TransferredBytes = 1200;
            Assert.Equal(1, stat.TransferredRatio);
            Assert.Null(stat.RemainingTime);
            // 1200 / 1024 = 1.171875, shown as "1.17 KB".
            Assert.Equal("1.17 KB", new ByteSize(1200).ToString());
        }

        private class Progress : IProgress<BytesTransferStat>
        {
            private readonly Action<BytesTransferStat> _report;

            public Progress(Action<BytesTransferStat> report) => _report = report;

            public void Report(BytesTransferStat value) => _report(value);
        }
    }
}
