using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Contract.Storage
{
    /// <summary>
    /// Represents a service which allows to store and get files/resources.
    /// </summary>
    /// <typeparam name="TFileConfiguration">Configuration object required to send the file.</typeparam>
    internal interface IRemoteFileStorageService<in TFileConfiguration> where TFileConfiguration : IFileConfiguration
    {
        /// <summary>
        /// Uploads a list of file asynchronously.
        /// </summary>
        /// <param name="configurations">Needed infomation to store the files.</param>
        /// <param name="progress">The progress of the operation in byte. The result is an acculumation of the total bytes processed.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <exception cref="System.ArgumentNullException" />
        Task<IEnumerable<IStorageResult>> UploadFilesAsync(IEnumerable<TFileConfiguration> configurations, IProgress<long> progress, CancellationToken? cancellationToken = null);
    }
}
