using System;

namespace TalreRen.RDrive.Synchronization.Model
{
    /// <summary>
    /// A synchronization failure of the RDrive synchronization itself, which Business tells apart
    /// from the other failures of a run.
    /// </summary>
    public class RDriveSynchronizationException : Exception
    {
    }
}
