/*
 * Regenerates the item percentage-complete projection for a user's project by resolving that
 * project's context and, on its projection realm thread, removing every
 * RealmItemPercentageCompleteProjection object inside one write transaction. The removal is timed
 * through the logger, and nothing is added back, so the projection set is empty after the call
 * completes.
 */
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Service.Projection;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Projection.PercentageComplete;
using Realms;

namespace Business.Implementation.Service.Projection.ProjectionBuilder
{
    internal class ItemPercentageCompleteProjectionBuilder : IProjectionBuilder
    {
        private readonly ILogger             _logger;
        private readonly IProjectContextProvider _projectContextProvider;

        public ItemPercentageCompleteProjectionBuilder(ILogger logger, IProjectContextProvider projectContextProvider)
        {
            logger.AssertNotNull(nameof(logger));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));

            _logger                = logger;
            _projectContextProvider = projectContextProvider;
        }

        /// <inheritdoc />
        public async Task RegenerateProjectProjectionAsync(Contract.Model.User.IUser user, Contract.Model.Project.IProject project)
        {
            var projectContext = _projectContextProvider.GetProjectContext(user, project);

            // The realm is only touched inside this callback, which runs on the realm's own
            // thread, since Realm instances are bound to the thread that opened them.
            await projectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                realm.Write(() =>
                {
                    using (_logger.Time($"Writting projections"))
                    {
                        // Realm allows changes only inside Write, so the removal must stay within
                        // this transaction.
                        realm.RemoveAll<RealmItemPercentageCompleteProjection>();
                    }
                });
            });
        }
    }
}
