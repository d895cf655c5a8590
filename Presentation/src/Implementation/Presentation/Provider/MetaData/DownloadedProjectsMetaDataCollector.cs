/*
 * Reports which projects have local data as diagnostic metadata under the key
 * "DownloadedProjects".
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Common.Extension;
using Presentation.Contract.Provider;
using Business.Contract.Service.Project;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
	public class DownloadedProjectsMetaDataCollector : IMetaDataCollector
	{
        private readonly IProjectService _projectService;

        public async Task<Contract.Provider.MetaData> CollectMetaDataAsync()
        {
            // Takes only the first list ObserveProjects emits and keeps projects whose status is
            // anything but NotDownloaded. Each kept project is formatted as three lines: ID, code
            // and name.
            var projectIds = (await _projectService.ObserveProjects()
                .Select(aggs => aggs.Where(agg => agg.LocalDataStatus != ProjectLocalDataStatus.NotDownloaded)
                    .Select(agg => agg.Project).ToList())
                .FirstAsync())
                .Select(p => $"ID: {p.Id}\nCode: {p.Code}\nName: {p.DisplayName}");

            // Entries are separated by a blank line, and with none downloaded the value is the
            // word "None" rather than an empty string.
            var value = projectIds.Count() == 0 ? "None" : string.Join("\n\n", projectIds);
            return new Contract.Provider.MetaData("DownloadedProjects", value);
        }

        public DownloadedProjectsMetaDataCollector(IProjectService projectService)
        {
            projectService.AssertNotNull(nameof(projectService));
            _projectService = projectService;
        }
    }
}
