/*
 * Abstract base for speed calculators; its Dispose does nothing, so only calculators holding
 * resources need to override it.
 */
using System;

namespace Common.IO.BytesTransferSpeedCalculator
{
    public abstract class BaseBytesTransferSpeedCalculator
        : IBytesTransferSpeedCalculator
    {
        public abstract double CalculateSpeed(
            TimeSpan ellapsedTime,
            ulong totalTransferedBytes);

        public virtual void Dispose()
        {
        }
    }
}
