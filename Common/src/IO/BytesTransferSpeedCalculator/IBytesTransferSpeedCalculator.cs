/*
 * Disposable contract turning elapsed time and a running byte total into a speed.
 */
using System;

namespace Common.IO.BytesTransferSpeedCalculator {
    public interface IBytesTransferSpeedCalculator : IDisposable {
        double CalculateSpeed(TimeSpan ellapsedTime, ulong totalTransferedBytes);

    }
}
