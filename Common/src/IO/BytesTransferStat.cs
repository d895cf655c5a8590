/*
 * A snapshot of a byte transfer: a possibly unknown total, the bytes moved so far, the speed in
 * bytes per second, the elapsed time and the status. Remaining time and completion ratio are
 * derived from these on demand.
 */
using System;

namespace Common.IO
{
    public struct BytesTransferStat
    {
        /// <summary>
        /// The starting value; its total is 0 rather than null, so TransferredRatio and
        /// RemainingTime are both null.
        /// </summary>
        public static readonly BytesTransferStat Zero = new BytesTransferStat
        {
            TotalBytes = 0,
            TransferredBytes = 0,
            TransferSpeed = 0,
            ElapsedTime = TimeSpan.Zero,
            BytesTransferStatus = BytesTransferStatus.Stopped
        };

        public ulong? TotalBytes;
        public ulong TransferredBytes;
        public double TransferSpeed;
        public TimeSpan ElapsedTime;
        public BytesTransferStatus BytesTransferStatus;

        public TimeSpan? RemainingTime
        {
            get
            {
                // Needs a known total and a positive speed; otherwise the remaining time is
                // unknown.
                if (TotalBytes.HasValue && TransferSpeed > 0)
                {
                    try
                    {
                        // For example, a total of 1000, 400 transferred and a speed of 200 give 3
                        // seconds; estimates too large for TimeSpan fall through to null.
                        var remainingTimeInSeconds =
                            (TotalBytes.Value - TransferredBytes) /
                            (double)TransferSpeed;
                        if (remainingTimeInSeconds < TimeSpan.MaxValue.TotalSeconds)
                        {
                            return TimeSpan.FromSeconds(remainingTimeInSeconds);
                        }
                    }
                    catch (ArithmeticException)
                    {
                        // overflow
                    }
                }
                return null;
            }
        }

        public double? TransferredRatio
        {
            get
            {
                if (TotalBytes.HasValue && TotalBytes.Value > 0)
                {
                    // Clamped to 1, so 1200 of 1000 bytes reports 1.0 rather than 1.2, while 400
                    // of 1000 gives 0.4.
                    return Math.Min(1, (double)TransferredBytes / TotalBytes.Value);
                }
                return null;
            }
        }

        public override string ToString()
        {
            return "Total: " + (TotalBytes.HasValue
                    ? new ByteSize(TotalBytes.Value).ToString()
                    : "NULL")
                + $" Transferred: {new ByteSize(TransferredBytes)} "
                + "Progress: " + (TransferredRatio.HasValue
                    ? TransferredRatio.ToString()
                    : "NULL")
                + " Speed: " + new ByteSize(TransferSpeed) + "/s "
                + $"Elapsed: {ElapsedTime} "
                + "Remaining: " + (RemainingTime.HasValue
                    ? RemainingTime.ToString()
                    : "NULL")
                + $" Status: {BytesTransferStatus}";
        }
    }
}
