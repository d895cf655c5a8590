/*
 * Two key-value maps that hold client-side and server-side session metadata separately.
 */
using System.Collections.Generic;

namespace TalreRen.RDrive.Synchronization.Contract
{
    public interface ISynchronizationSessionMetaData
    {
        IDictionary<string, object> ClientMetaData { get; }
        IDictionary<string, object> ServerMetaData { get; }
    }
}
