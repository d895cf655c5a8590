/*
 * Turns each minor synchronization error into a SynchronizationMinorErrorException wrapping the
 * original exception. It adds that exception, as a one-element array, to the exceptions recorded
 * on the context's SynchronizationHandle, so the error is kept on the handle and not thrown from
 * here.
 */
using System;
using Business.Contract.Exceptions.Synchronization;
using Business.Implementation.Synchronization.Context;
using Common.Extension;
using TalreRen.RDrive.Synchronization.Contract;

namespace Business.Implementation.Synchronization
{
    internal class SynchronizationErrorListener : ISynchronizationErrorListener
    {
        private readonly IRealmSynchronizationContext _synchronizationContext;

        public SynchronizationErrorListener(IRealmSynchronizationContext synchronizationContext)
        {
            _synchronizationContext = synchronizationContext.AssertNotNull(nameof(synchronizationContext));
        }

        public void OnMinorError(Exception exception)
        {
            _synchronizationContext.SynchronizationHandle.AddSynchronizationExceptions(new SynchronizationException[] { new SynchronizationMinorErrorException(innerException: exception) });
        }
    }
}
