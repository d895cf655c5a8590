using TalreRen.RDrive.Synchronization.Contract.Steps;
using TalreRen.RDrive.Synchronization.Contract.Storage;

namespace TalreRen.RDrive.Synchronization.Contract.Steps
{
    /// <summary>
    /// Represents an empty structure. Used as empty generic placeholder.
    /// </summary>
    internal struct Nothing
    {
        /// <summary>
        /// Every instance is equal, so Default carries no state.
        /// </summary>
        public static Nothing Default => new Nothing();
    }
}
