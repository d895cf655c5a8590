/*
 * Receives exceptions that the synchronization reports as minor errors.
 */
using System;

namespace TalreRen.RDrive.Synchronization.Contract
{

    public interface ISynchronizationErrorListener
    {
        void OnMinorError(Exception exception);
    }
}
