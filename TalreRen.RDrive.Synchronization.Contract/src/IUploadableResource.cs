/*
 * A resource to upload, which adds an overwrite flag and free-form metadata.
 */
using System.Collections.Generic;

namespace TalreRen.RDrive.Synchronization.Contract
{

    public interface IUploadableResource : IResource
    {
        bool OverrideIfExist { get; }

        IDictionary<string, object> MetaData { get; }
    }
}
