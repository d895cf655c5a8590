/*
 * Makes sure the project realm holds an issue display settings record and a process display
 * settings record, creating a default-initialized one for each that is absent. The work runs on
 * the project realm's thread. Missing objects are collected into one list and added in a single
 * step, reusing a write transaction that is already open or else opening one.
 */
namespace Business.Implementation.Synchronization.FinalizerAction
{
    using Business.Extension.UserInterface;
    using Business.Implementation.Synchronization.Context;
    using Common.Contract.Logger;
    using Common.Extension;
    using global::Data.RealmDatabase.Model.UserInterface;
    using Realms;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    internal class DisplaySettingsSynchronizationFinalizerAction : BaseFinalizerAction
    {
        public DisplaySettingsSynchronizationFinalizerAction(
            ILogger logger)
            : base(logger)
        {
        }

        public override Task ExecuteInternalAsync(IRealmSynchronizationContext realmSynchronizationContext)
        {
            realmSynchronizationContext.AssertNotNull(nameof(realmSynchronizationContext));
            return realmSynchronizationContext.GetProjectContext().ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // Only existence is checked, so an existing record keeps its current values and
                // defaults are never written over it.
                RealmIssueDisplaySettings existingIssueDisplaySettings = realm.All<RealmIssueDisplaySettings>().FirstOrDefault();
                List<IRealmObject> realmObjectsToAdd = new List<IRealmObject>();
                if (existingIssueDisplaySettings == null)
                {
                    realmObjectsToAdd.Add(new RealmIssueDisplaySettings().InitializeToDefault());
                }
                RealmProcessDisplaySettings existingProcessDisplaySettings = realm.All<RealmProcessDisplaySettings>().FirstOrDefault();
                if (existingProcessDisplaySettings == null)
                {
                    realmObjectsToAdd.Add(new RealmProcessDisplaySettings().InitializeToDefault());
                }
                // When both records already exist, nothing is written and no transaction is
                // opened.
                if (realmObjectsToAdd.Any())
                {
                    // Realm only allows adds inside a write transaction, so an open transaction is
                    // joined rather than a nested Write being started. With update false, the
                    // objects are inserted, not merged into existing ones.
                    if (realm.IsInTransaction)
                    {
                        realm.Add(realmObjectsToAdd, false);
                    }
                    else
                    {
                        realm.Write(() =>
                        {
                            realm.Add(realmObjectsToAdd, false);
                        });
                    }
                }
            });

        }
    }
}
