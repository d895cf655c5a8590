/*
 * A pipeline step that receives the resources pulled from the remote side and hands them to the
 * configured remote data handler, producing no value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Steps;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.Steps
{
    internal class ProcessRemoteResourcesSynchronizationStep : BaseSynchronizationStep<IEnumerable<IResource>, Nothing>
    {
        public override SynchronizationStep SynchronizationStep => SynchronizationStep.ProcessRemoteResources;

        protected override async Task<Nothing> ExecuteStepAsync(ISynchronizationConfiguration configuration, IProgress<double?> stepProgress, IEnumerable<IResource> input, CancellationToken cancellationToken)
        {
            ISynchronizationRemoteDataHandler remoteDataHandler = configuration.SynchronizationRemoteDataHandler;
            remoteDataHandler.AssertNotNull(nameof(remoteDataHandler));
            // The input sequence is passed through unchanged, so any enumeration of it happens
            // inside the handler. Neither progress nor the token is forwarded.
            await remoteDataHandler.HandlePullResourcesAsync(input);
            return Nothing.Default;
        }
    }
}
