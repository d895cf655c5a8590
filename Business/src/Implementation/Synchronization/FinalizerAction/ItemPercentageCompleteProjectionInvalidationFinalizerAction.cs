/*
 * Empties the project's projection realm of every item percentage-complete projection, deleting
 * them all in a single write transaction on that realm's thread.
 */
namespace Business.Implementation.Synchronization.FinalizerAction
{
    using Business.Implementation.Synchronization.Context;
    using Common.Contract.Logger;
    using Common.Extension;
    using global::Data.RealmDatabase.Model.Projection.PercentageComplete;
    using System.Threading.Tasks;

    internal class ItemPercentageCompleteProjectionInvalidationFinalizerAction : BaseFinalizerAction
    {
        public ItemPercentageCompleteProjectionInvalidationFinalizerAction(
            ILogger logger)
            : base(logger)
        {
        }

        public override Task ExecuteInternalAsync(IRealmSynchronizationContext realmSynchronizationContext)
        {
            realmSynchronizationContext.AssertNotNull(nameof(realmSynchronizationContext));

            return realmSynchronizationContext
                .GetProjectContext()
                .ProjectProjectionRealmService
                .ExecuteInRealmThreadAsync(realm =>
                {
                    // Nothing is rebuilt here. The projection table is simply left empty when this
                    // action completes.
                    realm.Write(() =>
                    {
                        realm.RemoveAll<RealmItemPercentageCompleteProjection>();
                    });
                });
        }
    }
}
