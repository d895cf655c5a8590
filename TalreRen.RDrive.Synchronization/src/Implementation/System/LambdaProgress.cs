/*
 * An IProgress that calls the given handler directly on the reporting thread, unlike Progress<T>,
 * which posts to a captured synchronization context.
 */
using System;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.System
{
    internal class LambdaProgress<T> : IProgress<T>
    {
        private readonly Action<T> _handler;

        public LambdaProgress(Action<T> handler)
        {
            handler.AssertNotNull(nameof(handler));
            _handler = handler;
        }

        public void Report(T value)
        {
            _handler(value);
        }
    }
}
