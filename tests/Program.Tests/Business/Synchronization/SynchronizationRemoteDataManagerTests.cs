/*
 * Checks the resource type filter SynchronizationRemoteDataManager derives from the project mode:
 * offline gives null, basic online only drawing images, full online an empty list.
 */
using Business.Contract.Service.Project.Synchronization;
using Business.Implementation.Synchronization;
using TalreRen.RDrive.Synchronization.Contract;
using Xunit;

namespace Program.Tests.Business.Synchronization
{
    public class SynchronizationRemoteDataManagerTests
    {
        [Theory]
        [InlineData(ProjectSynchronizationMode.OfflineMode, null)]
        [InlineData(ProjectSynchronizationMode.BasicOnlineMode, new[] { ResourceType.DrawingImage })]
        [InlineData(ProjectSynchronizationMode.FullOnlineMode, new ResourceType[0])]
        public void The_project_mode_tells_which_resource_types_are_downloaded(ProjectSynchronizationMode mode, ResourceType[] expected)
        {
            // Only the mode is set on the options; the second constructor argument is null.
            var manager = new SynchronizationRemoteDataManager(new SynchronizationOptions { SynchronizationMode = mode }, null);

            Assert.Equal(expected, manager.GetResourceTypeFilter());
        }
    }
}
