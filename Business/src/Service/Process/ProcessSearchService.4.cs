/*
 * Seven private search helpers that each handle one kind of linked filter: active assignees, the
 * current controller, any known controller, scanning info, NFC scanning info, location tags and
 * drawing tags. Each helper picks the filters whose LinkedEntityType matches its virtual type and
 * removes them from the caller's list, so code that reads that list afterwards no longer sees
 * them. It rewrites each filter's generic predicate through the abstraction mapping registry into
 * a compiled delegate over a Realm model, and intersects the id sets the filters produce. A null
 * result means no filter of that kind was present, while an empty set means filters were present
 * but nothing matched. The scanning searches run on the projection realm and return form user
 * input ids; the others read the project realm and return process ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Business.Service.Search;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Projection;
using Data.RealmDatabase.Service.Realm;
using Realms;
using Business.Contract.Model.Form;
using Business.Contract.Model.Process;
using Business.Contract.Model.Common.Field.History.MetaData;
using Autofac;
using Business.Contract.Model.Common.Field;
using Business.Contract.Model.Location;
using Business.Contract.Model.Drawing;

namespace Business.Service.Process
{
    internal partial class ProcessSearchService : IProcessSearchService, IRealmSearchService<RealmProcess, IProcess>
    {
        /// <summary>
        /// Finds the processes whose active assignees match the linked history filters.
        /// </summary>
        /// <returns>The matching process identifiers, or <c>null</c> if no such filter was given.</returns>
        private HashSet<string> ExecuteActiveAssigneeSearch(Realm projectRealm, IRealmService projectProjectionRealmService, IList<IAttributeFilter<IProcess>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
        {
            // Fetch active assignees
            List<ILinkedEntityAttributeFilter> activeAssigneeLinkedAttributeFilters = linkedHistoryAttributeFilters.Where(f => f.LinkedEntityType == typeof(IVirtualAssignee<IForm>)).ToList();
            // Returning null rather than an empty set tells the caller this constraint was absent,
            // not that it excluded every process.
            if (!activeAssigneeLinkedAttributeFilters.Any())
            {
                return null;
            }

            // Null marks that no filter has run yet, so the first filter seeds the set and each
            // later one intersects with it. For example, {p1, p2, p3} followed by {p2, p4} leaves
            // {p2}.
            HashSet<string> matchingProjectionIds = null;
            // The loop walks the ToList copy, so removing the same filter from
            // linkedHistoryAttributeFilters inside the loop does not disturb enumeration.
            foreach (var activeAssigneeLinkedAttributeFilter in activeAssigneeLinkedAttributeFilters)
            {
                linkedHistoryAttributeFilters.Remove(activeAssigneeLinkedAttributeFilter);

                // The registry entry for IVirtualAssignee<IForm> rewrites the abstract predicate
                // into one over RealmFormAssignee. The visited result must be a lambda whose
                // compiled delegate is exactly Func<RealmFormAssignee, bool>, otherwise the as
                // casts yield null.
                Func<RealmFormAssignee, bool> predicate = (GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualAssignee<IForm>)].Visit(activeAssigneeLinkedAttributeFilter.GenericPredicateExpression) as LambdaExpression).Compile() as Func<RealmFormAssignee, bool>;

                // All assignees are copied into memory before filtering, so the compiled delegate
                // runs as LINQ to Objects rather than as a Realm query. The first Where keeps only
                // processes still in the running set from earlier filters; on the first pass the
                // set is null and every assignee passes. Distinct collapses processes that have
                // several matching assignees.
                List<string> localMatchingProcessIds = projectRealm.All<RealmFormAssignee>()
                                                    .ToList()
                                                    .Where(a => matchingProjectionIds == null || matchingProjectionIds.Contains(a.Form.ProcessId))
                                                    .ToList()
                                                    .Where(predicate)
                                                    .Select(a => a.Form.ProcessId)
                                                    .Distinct()
                                                    .ToList();

                // On the first filter the local result becomes the running set as is.
                if (matchingProjectionIds == null)
                {
                    matchingProjectionIds = new HashSet<string>(localMatchingProcessIds);
                }
                else
                {
                    // Later filters intersect in place: any id that this filter did not produce is
                    // dropped.
                    HashSet<string> localIds = new HashSet<string>(localMatchingProcessIds);
                    // Remove entries that don't exist in this batch
                    matchingProjectionIds.RemoveWhere(id => !localIds.Contains(id));
                }
            }

            // The result is empty rather than null when the filters were present but no process
            // satisfied all of them.
            return matchingProjectionIds;
        }

        /// <summary>
        /// Finds the processes whose current controller matches the linked filters.
        /// </summary>
        /// <returns>The matching process identifiers, or <c>null</c> if no such filter was given.</returns>
        private HashSet<string> ExecuteControllerSearch(Realm projectRealm, IRealmService projectProjectionRealmService, IList<IAttributeFilter<IProcess>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
        {
            // The filters come from linkedAttributeFilters, not the history list. The same
            // IVirtualController<IProcess> type in linkedHistoryAttributeFilters is handled
            // instead by ExecuteLastKnownControllerSearch against every controller record.
            List<ILinkedEntityAttributeFilter> controllerLinkedAttributeFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IVirtualController<IProcess>)).ToList();
            if (!controllerLinkedAttributeFilters.Any())
            {
                return null;
            }

            HashSet<string> matchingProjectionIds = null;
            foreach (var controllerLinkedAttributeFilter in controllerLinkedAttributeFilters)
            {
                linkedAttributeFilters.Remove(controllerLinkedAttributeFilter);

                // In the query below, a null ReceivedDate is treated as DateTimeOffset.MaxValue,
                // so a controller that has not been received sorts ahead of every received one.
                // Example: c1 received at 10:00 and c2 with no received date; c2 is picked. Ties
                // are broken by the later CreatedDate. The predicate is applied only after this
                // pick, so a process matches only if its single chosen controller satisfies it.
                Func<RealmProcessController, bool> predicate = (GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualController<IProcess>)].Visit(controllerLinkedAttributeFilter.GenericPredicateExpression) as LambdaExpression).Compile() as Func<RealmProcessController, bool>;

                // Group process controllers into lists by process id. Then sort each grouping by received date (if exists)/created date
                // DESC (descending) takes the first entry of  each sorted grouping.

                List<string> localMatchingProcessIds = projectRealm.All<RealmProcessController>()
                                                    .ToList()
                                                    .Where(a => matchingProjectionIds == null || matchingProjectionIds.Contains(a.ProcessId))
                                                    .GroupBy(h => h.ProcessId)
                                                    .Select(g => g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(h => h.CreatedDate).FirstOrDefault())
                                                    .ToList()
                                                    .Where(predicate)
                                                    .Select(a => a.ProcessId)
                                                    .Distinct()
                                                    .ToList();

                // The first controller filter seeds the running set; later filters narrow it by
                // intersection.
                if (matchingProjectionIds == null)
                {
                    matchingProjectionIds = new HashSet<string>(localMatchingProcessIds);
                }
                else
                {
                    HashSet<string> localIds = new HashSet<string>(localMatchingProcessIds);
                    // Remove entries that don't exist in this batch
                    matchingProjectionIds.RemoveWhere(id => !localIds.Contains(id));
                }
            }

            // Null only when no current-controller filter was given; an empty set means none
            // matched.
            return matchingProjectionIds;
        }

        /// <summary>
        /// Finds the processes with any known controller matching the linked history filters.
        /// </summary>
        /// <returns>The matching process identifiers, or <c>null</c> if no such filter was given.</returns>
        private HashSet<string> ExecuteLastKnownControllerSearch(Realm projectRealm, IRealmService projectProjectionRealmService, IList<IAttributeFilter<IProcess>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
        {
            // The filters are taken from the history list, so every controller record counts, not
            // just the latest one.
            List<ILinkedEntityAttributeFilter> lastKnownControllerLinkedAttributeFilters = linkedHistoryAttributeFilters.Where(f => f.LinkedEntityType == typeof(IVirtualController<IProcess>)).ToList();
            if (!lastKnownControllerLinkedAttributeFilters.Any())
            {
                return null;
            }

            HashSet<string> matchingProjectionIds = null;
            foreach (var controllerLinkedAttributeFilter in lastKnownControllerLinkedAttributeFilters)
            {
                linkedHistoryAttributeFilters.Remove(controllerLinkedAttributeFilter);

                // The predicate is translated and compiled the same way as in
                // ExecuteControllerSearch, over RealmProcessController.
                Func<RealmProcessController, bool> predicate = (GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualController<IProcess>)].Visit(controllerLinkedAttributeFilter.GenericPredicateExpression) as LambdaExpression).Compile() as Func<RealmProcessController, bool>;

                // No grouping is done here: a process matches if any of its controller records,
                // past or present, satisfies the predicate. Records of processes already dropped
                // by earlier filters are skipped. Distinct removes repeats when several records of
                // one process match.
                List<string> localMatchingProcessIds = projectRealm.All<RealmProcessController>()
                                                    .ToList()
                                                    .Where(a => matchingProjectionIds == null || matchingProjectionIds.Contains(a.ProcessId))
                                                    .ToList()
                                                    .Where(predicate)
                                                    .Select(a => a.ProcessId)
                                                    .Distinct()
                                                    .ToList();

                // The seed and intersection steps follow the same rule as the other searches.
                if (matchingProjectionIds == null)
                {
                    matchingProjectionIds = new HashSet<string>(localMatchingProcessIds);
                }
                else
                {
                    HashSet<string> localIds = new HashSet<string>(localMatchingProcessIds);
                    // Remove entries that don't exist in this batch
                    matchingProjectionIds.RemoveWhere(id => !localIds.Contains(id));
                }
            }

            return matchingProjectionIds;
        }

        /// <summary>
        /// Finds the form user inputs whose scanning info matches the linked filters.
        /// </summary>
        /// <returns>The matching identifiers, or <c>null</c> if no such filter was given.</returns>
        private HashSet<string> ExecuteScanningInfoSearch(Realm projectRealm, IRealmService projectProjectionRealmService, IList<IAttributeFilter<IProcess>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
        {
            // These filters target scanning data stored in the projection realm, not in the
            // project realm.
            List<ILinkedEntityAttributeFilter> scanningInfoLinkedAttributeFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IVirtualFieldHistoryScanningInfo)).ToList();
            if (!scanningInfoLinkedAttributeFilters.Any())
            {
                return null;
            }

            HashSet<string> matchingIds = null;
            foreach (var scanningInfoLinkedAttributeFilter in scanningInfoLinkedAttributeFilters)
            {
                linkedAttributeFilters.Remove(scanningInfoLinkedAttributeFilter);

                LambdaExpression expression = GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualFieldHistoryScanningInfo)].Visit(scanningInfoLinkedAttributeFilter.GenericPredicateExpression) as LambdaExpression;
                // The registry maps IVirtualFieldHistoryScanningInfo onto
                // RealmFormFieldScanningDataInputProjection, and the compiled delegate must have
                // exactly that input type.
                Func<RealmFormFieldScanningDataInputProjection, bool> realmPredicate = expression.Compile() as Func<RealmFormFieldScanningDataInputProjection, bool>;

                // The query runs inside ExecuteInRealmThread on the projection realm, and the ids
                // are copied to a list there so they can be used after the call returns. The ids
                // are FormUserInputId values, not process ids. Duplicates are collapsed by the
                // HashSet below. Unlike the process searches, this one does not pre-filter by the
                // running set.
                List<string> localMatchingIds = projectProjectionRealmService.ExecuteInRealmThread(realm => realm.All<RealmFormFieldScanningDataInputProjection>().Where(realmPredicate).Select(s => s.FormUserInputId).ToList());

                // The first filter seeds the running set of form user input ids.
                if (matchingIds == null)
                {
                    matchingIds = new HashSet<string>(localMatchingIds);
                }
                else
                {
                    HashSet<string> localIds = new HashSet<string>(localMatchingIds);
                    // Remove entries that don't exist in this batch
                    matchingIds.RemoveWhere(id => !localIds.Contains(id));
                }
            }

            // The caller gets form user input ids, or null when no scanning-info filter was given.
            return matchingIds;
        }

        /// <summary>
        /// Finds the form user inputs whose NFC scanning info matches the linked filters.
        /// </summary>
        /// <returns>The matching identifiers, or <c>null</c> if no such filter was given.</returns>
        private HashSet<string> ExecuteNfcScanningInfoSearch(Realm projectRealm, IRealmService projectProjectionRealmService, IList<IAttributeFilter<IProcess>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
        {
            // NFC filters have their own virtual type, so they are not picked up by
            // ExecuteScanningInfoSearch, even though both query the same projection.
            List<ILinkedEntityAttributeFilter> scanningInfoNFCLinkedAttributeFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IVirtualFieldHistoryNFCScanningInfo)).ToList();
            if (!scanningInfoNFCLinkedAttributeFilters.Any())
            {
                return null;
            }

            HashSet<string> matchingIds = null;
            foreach (var scanningInfoLinkedAttributeFilter in scanningInfoNFCLinkedAttributeFilters)
            {
                linkedAttributeFilters.Remove(scanningInfoLinkedAttributeFilter);

                LambdaExpression expression = GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualFieldHistoryNFCScanningInfo)].Visit(scanningInfoLinkedAttributeFilter.GenericPredicateExpression) as LambdaExpression;
                Func<RealmFormFieldScanningDataInputProjection, bool> realmPredicate = expression.Compile() as Func<RealmFormFieldScanningDataInputProjection, bool>;
                // The scanning type is stored as a string, so the enum value is converted with the
                // same converter to make the equality check below compare like with like.
                string nfcScanningType = _scanningTypeEnumConverter.ToString(ScanningType.NFC);

                // A record must satisfy both the translated predicate and the NFC scanning type.
                // This narrows the same projection that the plain scanning search reads without
                // any type restriction.
                List<string> localMatchingIds = projectProjectionRealmService.ExecuteInRealmThread(realm => realm.All<RealmFormFieldScanningDataInputProjection>().Where(realmPredicate).Where(p => p.ScanningType == nfcScanningType).Select(s => s.FormUserInputId).ToList());

                // Seed and intersection work as in the other helpers, over form user input ids.
                if (matchingIds == null)
                {
                    matchingIds = new HashSet<string>(localMatchingIds);
                }
                else
                {
                    HashSet<string> localIds = new HashSet<string>(localMatchingIds);
                    // Remove entries that don't exist in this batch
                    matchingIds.RemoveWhere(id => !localIds.Contains(id));
                }
            }

            // Null only when no NFC filter was given; otherwise the ids that satisfy every NFC
            // filter.
            return matchingIds;
        }

        /// <summary>
        /// Finds the processes whose location carries a tag matching the linked filters.
        /// </summary>
        /// <returns>The matching process identifiers, or <c>null</c> if no such filter was given.</returns>
        private HashSet<string> ExecuteLocationTagSearch(Realm projectRealm, IRealmService projectProjectionRealmService, IList<IAttributeFilter<IProcess>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
        {
            // Only IVirtualLocationTag<IProcess> filters are handled here. Matches are reached
            // through the tag's location, not through the process itself.
            List<ILinkedEntityAttributeFilter> locationTagLinkedAttributeFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IVirtualLocationTag<IProcess>)).ToList();
            if (!locationTagLinkedAttributeFilters.Any())
            {
                return null;
            }

            HashSet<string> matchingIds = null;
            foreach (var locationTagLinkedAttributeFilter in locationTagLinkedAttributeFilters)
            {
                linkedAttributeFilters.Remove(locationTagLinkedAttributeFilter);

                // The registry translates the predicate onto RealmLocationTag.
                Func<RealmLocationTag, bool> predicate = (GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualLocationTag<IProcess>)].Visit(locationTagLinkedAttributeFilter.GenericPredicateExpression) as LambdaExpression).Compile() as Func<RealmLocationTag, bool>;

                // The predicate is a compiled delegate, so Where enumerates every tag in memory
                // rather than querying Realm. Each matching tag contributes every process linked
                // to its location. Distinct removes a process reached through several matching
                // tags on the same location. This search does not pre-filter by the running set.
                List<string> localMatchingIds = projectRealm.All<RealmLocationTag>()
                                                    .Where(predicate)
                                                    .ToList()
                                                    .SelectMany(x => x.Location.Processes)
                                                    .Select(process => process.Id)
                                                    .Distinct()
                                                    .ToList();

                // The running set is kept across filters, so a process must be reachable through a
                // matching tag for every location tag filter.
                if (matchingIds == null)
                {
                    matchingIds = new HashSet<string>(localMatchingIds);
                }
                else
                {
                    HashSet<string> localIds = new HashSet<string>(localMatchingIds);
                    // Remove entries that don't exist in this batch
                    matchingIds.RemoveWhere(id => !localIds.Contains(id));
                }
            }

            // Null only when no location tag filter was given.
            return matchingIds;
        }

        /// <summary>
        /// Finds the processes whose drawing carries a tag matching the linked filters.
        /// </summary>
        /// <returns>The matching process identifiers, or <c>null</c> if no such filter was given.</returns>
        private HashSet<string> ExecuteDrawingTagSearch(Realm projectRealm, IRealmService projectProjectionRealmService, IList<IAttributeFilter<IProcess>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
        {
            // Drawing tag filters mirror the location tag search, but reach processes through the
            // tag's drawing.
            List<ILinkedEntityAttributeFilter> drawingTagLinkedAttributeFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IVirtualDrawingTag<IProcess>)).ToList();
            if (!drawingTagLinkedAttributeFilters.Any())
            {
                return null;
            }

            HashSet<string> matchingIds = null;
            foreach (var drawingTagLinkedAttributeFilter in drawingTagLinkedAttributeFilters)
            {
                linkedAttributeFilters.Remove(drawingTagLinkedAttributeFilter);

                // The registry translates the predicate onto RealmDrawingTag.
                Func<RealmDrawingTag, bool> predicate = (GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualDrawingTag<IProcess>)].Visit(drawingTagLinkedAttributeFilter.GenericPredicateExpression) as LambdaExpression).Compile() as Func<RealmDrawingTag, bool>;

                // Every tag is tested in memory, and each matching tag expands to all processes
                // linked to its drawing. Distinct collapses a process reached through several
                // matching tags.
                List<string> localMatchingIds = projectRealm.All<RealmDrawingTag>()
                                                    .Where(predicate)
                                                    .ToList()
                                                    .SelectMany(x => x.Drawing.Processes)
                                                    .Select(process => process.Id)
                                                    .Distinct()
                                                    .ToList();

                // Each further drawing tag filter narrows the set, so the result holds only
                // processes that every filter reaches.
                if (matchingIds == null)
                {
                    matchingIds = new HashSet<string>(localMatchingIds);
                }
                else
                {
                    HashSet<string> localIds = new HashSet<string>(localMatchingIds);
                    // Remove entries that don't exist in this batch
                    matchingIds.RemoveWhere(id => !localIds.Contains(id));
                }
            }

            // Null only when no drawing tag filter was given; an empty set means at least one
            // filter matched no process.
            return matchingIds;
        }
    }
}
