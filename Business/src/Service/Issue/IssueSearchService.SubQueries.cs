/*
 * Builds the sub-query stage of issue search, where the code evaluates filters in memory over
 * Realm data and each handler answers with a set of matching issue ids. Each handler takes the
 * filter lists as parameters, selects the filters of its kind, removes each one it consumes from
 * the list it came from, and intersects the ids found per filter. A handler with nothing to do
 * returns null, which differs from an empty set meaning that no issue matches. Most handlers read
 * projectRealm directly, while the status-projection and scanning-info lookups run through the
 * projection realm service on its own thread.
 */
using Common.Extension;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Search;
using Business.Service.Search;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Projection;
using Data.RealmDatabase.Model.Projection.Status;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Query;
using Data.RealmDatabase.Service.Realm;
using Newtonsoft.Json.Linq;
using Realms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Location;
using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Service.Issue
{
    internal partial class IssueSearchService : IIssueSearchService, IRealmSearchService<RealmIssue, IIssue>
    {
        /// <summary>
        /// Receives the project realm, which supplies issues, histories, assignees, controllers,
        /// tags and field templates, and the projection realm's service; both are captured by the
        /// handler lambdas and used only when the decorator invokes them, not when they are
        /// registered.
        /// </summary>
        private RealmSubQueryRealmQueryBuilderDecorator<RealmIssue, IIssue> BuildRealmSubQueryRealmQueryBuilderDecorator(Realm projectRealm, IRealmService projectProjectionRealmService)
        {
            // The two selectors read the id of a business issue and of a Realm issue; the handlers
            // below produce sets of those same string ids.
            var realmSubQueryRealmQueryBuilderDecorator = new RealmSubQueryRealmQueryBuilderDecorator<RealmIssue, IIssue>(issue => issue.Id, realmIssue => realmIssue.Id, 200);

            // Latest-status handler: an issue matches when the most recent entry of its status
            // history satisfies the filter, so an older status that once matched is ignored.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler(
                (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds)
                    =>
                    {
                        // Only filters linked to the status history type are taken; the loop walks
                        // this ToList copy, so removing entries from linkedAttributeFilters inside
                        // it doesn't disturb the enumeration.
                        var linkedAttributeFiltersForStatusSearch =
                            linkedAttributeFilters
                                .Where(f => f.LinkedEntityType == typeof(IIssueStatusHistory))
                                .ToList();

                        // No status-history filter means this handler adds no constraint.
                        if (!linkedAttributeFiltersForStatusSearch.Any())
                        {
                            // Null, not an empty set: an empty set would mean that no issue
                            // matches.
                            return default;
                        }

                        // Stays null until the first filter is evaluated; after that it holds the
                        // running intersection and, through the closure below, narrows the rows
                        // scanned for the next filter, because the query runs right away with
                        // ToList.
                        HashSet<string> matchingIds = null;
                        foreach (var linkedAttributeFilter in linkedAttributeFiltersForStatusSearch)
                        {
                            // Consumed here, so whatever reads linkedAttributeFilters after this
                            // handler no longer sees the filter.
                            linkedAttributeFilters.Remove(linkedAttributeFilter);


                            // convert pure dotnet predicate(built against business layer) to realm  predicate (built against data layer)
                            var visitedExpression =
                                GetAbstractionMappingRegistry(projectRealm)[typeof(IIssueStatusHistory)].Visit(linkedAttributeFilter
                                    .GenericPredicateExpression);
                            // The mapped expression has to be a lambda over
                            // RealmIssueStatusHistory returning bool; any other shape leaves
                            // realmPredicate null.
                            var realmPredicate =
                                (visitedExpression as LambdaExpression)?.Compile() as
                                    Func<RealmIssueStatusHistory, bool>;


                            // Loads every history row into memory, keeps the rows of issues still
                            // in the running set, then picks one row per issue: newest
                            // ReceivedDate first, a null ReceivedDate ranked as newest, and
                            // CreatedDate breaking ties. Example: for rows received at 10:00 and
                            // 11:00 plus one with no ReceivedDate, the last one is picked. The
                            // predicate runs only on the picked rows. Narrowing by issue before
                            // grouping doesn't change which row is picked for an issue that
                            // remains.
                            var dataToLookFor =
                                projectRealm
                                    .All<RealmIssueStatusHistory>()
                                    .ToList()
                                    .Where(a => matchingIds == null || matchingIds.Contains(a.IssueId))
                                    .GroupBy(h => h.IssueId)
                                    .Select(g =>
                                        g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue)
                                            .ThenByDescending(h => h.CreatedDate).FirstOrDefault())
                                    .ToList()
                                    .Where(realmPredicate)
                                    .Select(a => a.IssueId)
                                    .Distinct()
                                    .ToList();

                            // Set form of this filter's ids, used for the membership test when
                            // intersecting.
                            var localMatchingIds = new HashSet<string>(dataToLookFor);

                            // Create intersection
                            if (matchingIds == null)
                            {
                                // First filter: its ids seed the running set.
                                matchingIds = new HashSet<string>(dataToLookFor);
                            }
                            else
                            {
                                // Later filters drop the ids they didn't match. Example: {A,B,C}
                                // then {B,C,D} leaves {B,C}. A filter that matches nothing empties
                                // the set, and every later filter then scans no rows.
                                matchingIds.RemoveWhere(id => !localMatchingIds.Contains(id));
                            }
                        }

                        // Non-null here, and possibly empty when the filters have no issue in
                        // common.
                        return matchingIds;
                    });


            // Status-history handler: unlike the one above, it reads
            // linkedHistoryAttributeFilters, and an issue matches when any entry of its status
            // history satisfies the filter, not only the latest.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler(
                (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds)
                    =>
                    {
                        // Selects history-linked filters aimed at status history; the loop removes
                        // each from linkedHistoryAttributeFilters.
                        var linkedAttributeFiltersForStatusSearch =
                            linkedHistoryAttributeFilters
                                .Where(f => f.LinkedEntityType == typeof(IIssueStatusHistory))
                                .ToList();

                        if (!linkedAttributeFiltersForStatusSearch.Any())
                        {
                            return default;
                        }

                        HashSet<string> matchingIds = null;
                        foreach (var linkedAttributeFilter in linkedAttributeFiltersForStatusSearch)
                        {
                            // Taken out of the history list once it has been applied here.
                            linkedHistoryAttributeFilters.Remove(linkedAttributeFilter);


                            // convert pure dotnet predicate(built against business layer) to realm  predicate (built against data layer)
                            var visitedExpression =
                                GetAbstractionMappingRegistry(projectRealm)[typeof(IIssueStatusHistory)].Visit(linkedAttributeFilter
                                    .GenericPredicateExpression);
                            // Same mapping as in the latest-status case, through the registry
                            // entry for IIssueStatusHistory.
                            var realmPredicate =
                                (visitedExpression as LambdaExpression)?.Compile() as
                                    Func<RealmIssueStatusHistory, bool>;



                            // No grouping: every row of a remaining issue is tested, and Distinct
                            // collapses an issue with several matching rows into one id. Example:
                            // an issue whose status went from Open to Closed matches a filter for
                            // Open here, but not in the latest-status handler.
                            var dataToLookFor =
                                projectRealm
                                      .All<RealmIssueStatusHistory>()
                                      .ToList()
                                      .Where(a => matchingIds == null || matchingIds.Contains(a.IssueId))
                                      .ToList()
                                      .Where(realmPredicate)
                                      .Select(a => a.IssueId).Distinct().ToList();

                            var localMatchingIds = new HashSet<string>(dataToLookFor);

                            // Create intersection
                            if (matchingIds == null)
                            {
                                matchingIds = new HashSet<string>(dataToLookFor);
                            }
                            else
                            {
                                // With two filters, an issue needs a matching entry for each, and
                                // the two entries may be different ones.
                                matchingIds.RemoveWhere(id => !localMatchingIds.Contains(id));
                            }
                        }

                        return matchingIds;
                    });

            // Projection-status handler for filters linked to IIssueStatus; it reads the
            // projection realm instead of the history rows.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler(
                (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds)
                => {
                    var linkedAttributeFiltersForStatusSearch =
                        linkedAttributeFilters
                            .Where(f => f.LinkedEntityType == typeof(IIssueStatus))
                            .ToList();

                    if (!linkedAttributeFiltersForStatusSearch.Any())
                    {
                        return default;
                    }

                    HashSet<string> matchingIds = null;
                    foreach (var linkedAttributeFilter in linkedAttributeFiltersForStatusSearch)
                    {
                        
                        // Removed from linkedAttributeFilters, as in the other linked handlers.
                        linkedAttributeFilters.Remove(linkedAttributeFilter);

                        // convert pure dotnet predicate(built against business layer) to realm  predicate (built against data layer)
                        var visitedExpression =
                            GetAbstractionMappingRegistry(projectRealm)[typeof(IIssueStatus)]
                                .Visit(linkedAttributeFilter.GenericPredicateExpression);
                        // Compiled against IRealmSearchableIssueStatus, so each
                        // RealmIssueStatusProjection row is handed to it through that interface.
                        var realmPredicate =
                            (visitedExpression as LambdaExpression)?.Compile() as
                                Func<IRealmSearchableIssueStatus, bool>;


                        // Runs on the projection realm's thread through its service, not on
                        // projectRealm. The projection holds the latest status of each issue.
                        var dataToLookFor = projectProjectionRealmService.ExecuteInRealmThread(realm =>
                            realm.All<RealmIssueStatusProjection>().ToList()
                                .Where(a => matchingIds == null || matchingIds.Contains(a.IssueId))
                                .Where(a => realmPredicate(a))
                                .Select(a => a.IssueId)
                                .ToList()
                        );

                        // The projected list has no Distinct, so an issue that appears in several
                        // rows repeats; building the HashSet collapses the repeats.
                        var localMatchingIds = new HashSet<string>(dataToLookFor);

                        // Create intersection
                        if (matchingIds == null)
                        {
                            matchingIds = new HashSet<string>(dataToLookFor);
                        }
                        else
                        {
                            matchingIds.RemoveWhere(id => !localMatchingIds.Contains(id));
                        }
                    }

                    return matchingIds;
                });

            // Guard: a linked filter typed as IIssueAssignee raises an exception instead of being
            // evaluated; with no such filter this handler adds no constraint.
            realmSubQueryRealmQueryBuilderDecorator. RegisterSubQueryHandler(
                (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds)
                    => {
                    if (linkedAttributeFilters.Any(f => f.LinkedEntityType == typeof(IIssueAssignee)))
                    {
                        throw new Exception(
                            "The filter should be built against IVirtualAssignee instead of IIssueAssignee");
                    }

                    // Nothing of this type to reject.
                    return default;
                });


            // Current-assignee handler: keeps issues whose latest assignee entry satisfies the
            // filter, with entries ranked the same way as for the latest status.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler(
                (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds)
                    => {
                    var linkedAttributeFiltersForStatusSearch =
                        linkedAttributeFilters
                            .Where(f => f.LinkedEntityType == typeof(IVirtualAssignee<IIssue>))
                            .ToList();

                    if (!linkedAttributeFiltersForStatusSearch.Any())
                    {
                        return default;
                    }

                    // Since every filter here is tested on the same latest entry of an issue, two
                    // assignee filters must both hold on that one entry.
                    HashSet<string> matchingIds = null;
                    foreach (var linkedAttributeFilter in linkedAttributeFiltersForStatusSearch)
                    {
                        linkedAttributeFilters.Remove(linkedAttributeFilter);

                        // convert pure dotnet predicate(built against business layer) to realm  predicate (built against data layer)
                        var visitedExpression =
                            GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualAssignee<IIssue>)]
                                .Visit(linkedAttributeFilter.GenericPredicateExpression);
                        // The IVirtualAssignee<IIssue> predicate is mapped onto RealmIssueAssignee
                        // rows.
                        var realmPredicate =
                            (visitedExpression as LambdaExpression)?.Compile() as
                                Func<RealmIssueAssignee, bool>;


                        // Example: if an issue was assigned to one user and later reassigned to
                        // another, only the reassignment entry is tested, so a filter for the
                        // first user drops the issue.
                        var dataToLookFor =
                            projectRealm
                                .All<RealmIssueAssignee>()
                                .ToList()
                                .Where(a => matchingIds == null || matchingIds.Contains(a.IssueId))
                                .GroupBy(h => h.IssueId)
                                .Select(g =>
                                    g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue)
                                        .ThenByDescending(h => h.CreatedDate).FirstOrDefault())
                                .ToList()
                                .Where(realmPredicate)
                                .Select(a => a.IssueId)
                                .Distinct()
                                .ToList();


                        // Ids of issues whose latest assignee entry passed this filter.
                        var localMatchingIds = new HashSet<string>(dataToLookFor);

                        // Create intersection
                        if (matchingIds == null)
                        {
                            matchingIds = new HashSet<string>(dataToLookFor);
                        }
                        else
                        {
                            matchingIds.RemoveWhere(id => !localMatchingIds.Contains(id));
                        }
                    }

                    return matchingIds;
                });


            // Assignee-history handler: an issue matches if any assignee entry ever recorded for
            // it satisfies the filter.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler(
                (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds)
                    => {
                        var linkedAttributeFiltersForStatusSearch =
                            linkedHistoryAttributeFilters
                                .Where(f => f.LinkedEntityType == typeof(IVirtualAssignee<IIssue>))
                                .ToList();

                        if (!linkedAttributeFiltersForStatusSearch.Any())
                        {
                            return default;
                        }

                        // Unlike the current-assignee case, each filter may be satisfied by a
                        // different assignee entry of the same issue.
                        HashSet<string> matchingIds = null;
                        foreach (var linkedAttributeFilter in linkedAttributeFiltersForStatusSearch)
                        {
                            linkedHistoryAttributeFilters.Remove(linkedAttributeFilter);

                            // convert pure dotnet predicate(built against business layer) to realm  predicate (built against data layer)
                            var visitedExpression =
                                GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualAssignee<IIssue>)]
                                    .Visit(linkedAttributeFilter.GenericPredicateExpression);
                            var realmPredicate =
                                (visitedExpression as LambdaExpression)?.Compile() as
                                    Func<RealmIssueAssignee, bool>;


                            // All assignee rows of remaining issues are tested; Distinct reduces
                            // several matches of one issue to a single id.
                            var dataToLookFor =
                                projectRealm
                                    .All<RealmIssueAssignee>().ToList()
                                    .Where(a => matchingIds == null || matchingIds.Contains(a.IssueId))
                                    .ToList()
                                    .Where(realmPredicate)
                                    .Select(a => a.IssueId).Distinct().ToList();


                            var localMatchingIds = new HashSet<string>(dataToLookFor);

                            // Create intersection
                            if (matchingIds == null)
                            {
                                matchingIds = new HashSet<string>(dataToLookFor);
                            }
                            else
                            {
                                matchingIds.RemoveWhere(id => !localMatchingIds.Contains(id));
                            }
                        }

                        return matchingIds;
                    });


            // Guard mirroring the assignee one: linked filters typed as IIssueController raise an
            // exception instead of being evaluated.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler(
                (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds)
                    => { 
                    if (linkedAttributeFilters.Any(f => f.LinkedEntityType == typeof(IIssueController)))
                    {
                        throw new Exception(
                            "The filter should be built against IVirtualController instead of IIssueController");
                    }

                    return default;
                });


            // Current-controller handler: uses the latest RealmIssueController entry per issue,
            // with the same ordering rule as for status and assignee.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler(
                (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds)
                    => { 
                    var linkedAttributeFiltersForStatusSearch =
                        linkedAttributeFilters
                            .Where(f => f.LinkedEntityType == typeof(IVirtualController<IIssue>))
                            .ToList();

                    if (!linkedAttributeFiltersForStatusSearch.Any())
                    {
                        return default;
                    }

                    HashSet<string> matchingIds = null;
                    foreach (var linkedAttributeFilter in linkedAttributeFiltersForStatusSearch)
                    {
                        linkedAttributeFilters.Remove(linkedAttributeFilter);

                        // convert pure dotnet predicate(built against business layer) to realm  predicate (built against data layer)
                        var visitedExpression =
                            GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualController<IIssue>)]
                                .Visit(linkedAttributeFilter.GenericPredicateExpression);
                        var realmPredicate =
                            (visitedExpression as LambdaExpression)?.Compile() as
                                Func<RealmIssueController, bool>;


                        // A null ReceivedDate maps to DateTimeOffset.MaxValue, so such an entry
                        // outranks every received one; among entries with the same ReceivedDate,
                        // the later CreatedDate wins.
                        var dataToLookFor =
                            projectRealm
                                .All<RealmIssueController>()
                                .ToList()
                                .Where(a => matchingIds == null || matchingIds.Contains(a.IssueId))
                                .GroupBy(h => h.IssueId)
                                .Select(g =>
                                    g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue)
                                        .ThenByDescending(h => h.CreatedDate).FirstOrDefault())
                                .ToList()
                                .Where(realmPredicate)
                                .Select(a => a.IssueId)
                                .Distinct()
                                .ToList();


                        var localMatchingIds = new HashSet<string>(dataToLookFor);

                        // Create intersection
                        if (matchingIds == null)
                        {
                            matchingIds = new HashSet<string>(dataToLookFor);
                        }
                        else
                        {
                            matchingIds.RemoveWhere(id => !localMatchingIds.Contains(id));
                        }
                    }

                    return matchingIds;
                });

            // Controller-history handler: any controller entry of an issue may satisfy the filter.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler(
                    (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) => {
                    var linkedAttributeFiltersForStatusSearch =
                        linkedHistoryAttributeFilters
                            .Where(f => f.LinkedEntityType == typeof(IVirtualController<IIssue>))
                            .ToList();

                    if (!linkedAttributeFiltersForStatusSearch.Any())
                    {
                        return default;
                    }

                    HashSet<string> matchingIds = null;
                    foreach (var linkedAttributeFilter in linkedAttributeFiltersForStatusSearch)
                    {
                        // Removed from linkedHistoryAttributeFilters once applied.
                        linkedHistoryAttributeFilters.Remove(linkedAttributeFilter);

                        // convert pure dotnet predicate(built against business layer) to realm  predicate (built against data layer)
                        var visitedExpression =
                            GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualController<IIssue>)]
                                .Visit(linkedAttributeFilter.GenericPredicateExpression);
                        var realmPredicate =
                            (visitedExpression as LambdaExpression)?.Compile() as
                                Func<RealmIssueController, bool>;



                        // Every controller row of a remaining issue is tested, so a past
                        // controller can produce a match.
                        var dataToLookFor =
                            projectRealm
                                .All<RealmIssueController>().ToList()
                                .Where(a => matchingIds == null || matchingIds.Contains(a.IssueId))
                                .ToList()
                                .Where(realmPredicate)
                                .Select(a => a.IssueId).Distinct().ToList();


                        var localMatchingIds = new HashSet<string>(dataToLookFor);

                        // Create intersection
                        if (matchingIds == null)
                        {
                            matchingIds = new HashSet<string>(dataToLookFor);
                        }
                        else
                        {
                            matchingIds.RemoveWhere(id => !localMatchingIds.Contains(id));
                        }
                    }

                    return matchingIds;
                });



            // Scanning-info handler: looks at the latest non-empty scanned field value per issue,
            // read from the projection realm.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler(
                (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds)
                    => {
                    var linkedAttributeFiltersForStatusSearch =
                        linkedAttributeFilters
                            .Where(f => f.LinkedEntityType == typeof(IVirtualFieldHistoryScanningInfo))
                            .ToList();

                    if (!linkedAttributeFiltersForStatusSearch.Any())
                    {
                        return default;
                    }

                    HashSet<string> matchingIds = null;
                    foreach (var linkedAttributeFilter in linkedAttributeFiltersForStatusSearch)
                    {
                        // Consumed from linkedAttributeFilters like the other linked filters.
                        linkedAttributeFilters.Remove(linkedAttributeFilter);

                        // convert pure dotnet predicate(built against business layer) to realm  predicate (built against data layer)
                        var visitedExpression =
                            GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualFieldHistoryScanningInfo)]
                                .Visit(linkedAttributeFilter.GenericPredicateExpression);
                        // The IVirtualFieldHistoryScanningInfo predicate is mapped onto
                        // RealmIssueFieldScanningDataInputProjection rows.
                        var realmPredicate =
                            (visitedExpression as LambdaExpression)?.Compile() as
                                Func<RealmIssueFieldScanningDataInputProjection, bool>;


                        // The non-empty test comes before grouping, so entries without a value
                        // never compete for latest, and an issue whose newest entry is empty is
                        // judged by its newest non-empty one. Only string ids come back from the
                        // projection thread.
                        var dataToLookFor = projectProjectionRealmService.ExecuteInRealmThread(realm =>
                            realm
                                .All<RealmIssueFieldScanningDataInputProjection>()
                                .Where(h=> !string.IsNullOrEmpty(h.IssueFieldHistoryValue))
                                .ToList()
                                .Where(a => matchingIds == null || matchingIds.Contains(a.IssueId))
                                .GroupBy(h => h.IssueId)
                                .Select(g =>
                                    g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue)
                                        .ThenByDescending(h => h.CreatedDate).FirstOrDefault())
                                .Where(a => realmPredicate(a))
                                .Select(a => a.IssueId)
                                .ToList()
                        );



                        var localMatchingIds = new HashSet<string>(dataToLookFor);

                        // Create intersection
                        if (matchingIds == null)
                        {
                            matchingIds = new HashSet<string>(dataToLookFor);
                        }
                        else
                        {
                            matchingIds.RemoveWhere(id => !localMatchingIds.Contains(id));
                        }
                    }

                    return matchingIds;
                });


            // NFC scanning handler: the same lookup as the scanning-info handler, for filters
            // linked to IVirtualFieldHistoryNFCScanningInfo, mapped through that type's registry
            // entry.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler(
                (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds)
                    => {
                    var linkedAttributeFiltersForStatusSearch =
                        linkedAttributeFilters
                            .Where(f => f.LinkedEntityType == typeof(IVirtualFieldHistoryNFCScanningInfo))
                            .ToList();

                    if (!linkedAttributeFiltersForStatusSearch.Any())
                    {
                        return default;
                    }

                    HashSet<string> matchingIds = null;
                    foreach (var linkedAttributeFilter in linkedAttributeFiltersForStatusSearch)
                    {
                        linkedAttributeFilters.Remove(linkedAttributeFilter);

                        // convert pure dotnet predicate(built against business layer) to realm  predicate (built against data layer)
                        var visitedExpression =
                            GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualFieldHistoryNFCScanningInfo)]
                                .Visit(linkedAttributeFilter.GenericPredicateExpression);
                        var realmPredicate =
                            (visitedExpression as LambdaExpression)?.Compile() as
                                Func<RealmIssueFieldScanningDataInputProjection, bool>;


                        string nfcScanningType = _scanningTypeEnumConverter.ToString(ScanningType.NFC);

     
                        // Grouping, ordering and the predicate run in memory inside the callback,
                        // and the result is a plain list of ids that is used after the callback
                        // returns.
                        var dataToLookFor = projectProjectionRealmService.ExecuteInRealmThread(realm =>
                            realm
                                .All<RealmIssueFieldScanningDataInputProjection>()
                                .Where(h => !string.IsNullOrEmpty(h.IssueFieldHistoryValue))
                                .ToList()
                                .Where(a => matchingIds == null || matchingIds.Contains(a.IssueId) )
                                    .GroupBy(h => h.IssueId)
                                    .Select(g =>
                                        g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue)
                                            .ThenByDescending(h => h.CreatedDate).FirstOrDefault())
                                    .Where(realmPredicate)
                                    .Select(a => a.IssueId)
                                    .ToList());

                        var localMatchingIds = new HashSet<string>(dataToLookFor);

                        // Create intersection
                        if (matchingIds == null)
                        {
                            matchingIds = new HashSet<string>(dataToLookFor);
                        }
                        else
                        {
                            matchingIds.RemoveWhere(id => !localMatchingIds.Contains(id));
                        }
                    }

                    return matchingIds;
                });



            // Location-tag handler: an issue matches when it belongs to a location that carries a
            // tag satisfying the filter.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler(
                (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds)
                    => {
                    var linkedAttributeFiltersForLocationTagSearch =
                        linkedAttributeFilters
                            .Where(f => f.LinkedEntityType == typeof(IVirtualLocationTag<IIssue>))
                            .ToList();

                    if (!linkedAttributeFiltersForLocationTagSearch.Any())
                    {
                        return default;
                    }

                    HashSet<string> matchingIds = null;
                    foreach (var linkedAttributeFilter in linkedAttributeFiltersForLocationTagSearch)
                    {
                        linkedAttributeFilters.Remove(linkedAttributeFilter);

                        // convert pure dotnet predicate(built against business layer) to realm  predicate (built against data layer)
                        var visitedExpression =
                            GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualLocationTag<IIssue>)]
                                .Visit(linkedAttributeFilter.GenericPredicateExpression);
                        // Maps the IVirtualLocationTag<IIssue> predicate onto RealmLocationTag.
                        var realmPredicate =
                            (visitedExpression as LambdaExpression)?.Compile() as
                                Func<RealmLocationTag, bool>;


                        // realmPredicate is a compiled delegate, so Where takes the in-memory
                        // overload and every tag is enumerated. Ids come from the issues of each
                        // matching tag's location and are not narrowed by matchingIds until the
                        // intersection. Example: tags on locations L1 and L2 match, L1 holds
                        // issues A and B and L2 holds B and C, giving {A,B,C}.
                        var dataToLookFor = projectRealm.All<RealmLocationTag>().Where(realmPredicate)
                            .ToList()
                            .SelectMany(x => x.Location.Issues)
                            .Select(issue => issue.Id).Distinct().ToList();


                        var localMatchingIds = new HashSet<string>(dataToLookFor);

                        // Create intersection
                        if (matchingIds == null)
                        {
                            matchingIds = new HashSet<string>(dataToLookFor);
                        }
                        else
                        {
                            matchingIds.RemoveWhere(id => !localMatchingIds.Contains(id));
                        }
                    }

                    return matchingIds;
                });

            // Drawing-tag handler: works like the location case, but reaches issues through the
            // tagged drawing.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler(
                (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds)
                    => {
                    var linkedAttributeFiltersForDrawingTagSearch =
                        linkedAttributeFilters
                            .Where(f => f.LinkedEntityType == typeof(IVirtualDrawingTag<IIssue>))
                            .ToList();

                    if (!linkedAttributeFiltersForDrawingTagSearch.Any())
                    {
                        return default;
                    }

                    HashSet<string> matchingIds = null;
                    foreach (var linkedAttributeFilter in linkedAttributeFiltersForDrawingTagSearch)
                    {
                        linkedAttributeFilters.Remove(linkedAttributeFilter);

                        // convert pure dotnet predicate(built against business layer) to realm  predicate (built against data layer)
                        var visitedExpression =
                            GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualDrawingTag<IIssue>)]
                                .Visit(linkedAttributeFilter.GenericPredicateExpression);
                        var realmPredicate =
                            (visitedExpression as LambdaExpression)?.Compile() as
                                Func<RealmDrawingTag, bool>;


                        // Example: one matching tag on a drawing holding issues A and B and
                        // another on a drawing holding B give {A,B} after Distinct.
                        var dataToLookFor = projectRealm.All<RealmDrawingTag>().Where(realmPredicate)
                            .ToList()
                            .SelectMany(x => x.Drawing.Issues)
                            .Select(issue => issue.Id).Distinct().ToList();


                        var localMatchingIds = new HashSet<string>(dataToLookFor);

                        // Create intersection
                        if (matchingIds == null)
                        {
                            matchingIds = new HashSet<string>(dataToLookFor);
                        }
                        else
                        {
                            matchingIds.RemoveWhere(id => !localMatchingIds.Contains(id));
                        }
                    }

                    return matchingIds;
                });


            // Not-empty handler: takes only unary filters with the NotEmpty operator; an issue
            // matches when the latest history entry of the identified field holds a non-empty
            // value.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler(
                (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds)
                    => {
                    var unaryFieldDataConditionFiltersForIsNotEmptySearch =
                        unaryFieldDataConditionFilters
                            .Where(f => f.UnaryOperator == UnaryOperator.NotEmpty)
                            .ToList();

                    if (!unaryFieldDataConditionFiltersForIsNotEmptySearch.Any())
                    {
                        return default;
                    }

                    HashSet<string> matchingIds = null;
                    foreach (var unaryFieldDataConditionFilter in unaryFieldDataConditionFiltersForIsNotEmptySearch)
                    {
                        // Removed from the unary list once applied.
                        unaryFieldDataConditionFilters.Remove(unaryFieldDataConditionFilter);

                        // The field is identified by the issue template code together with the
                        // field template's version reference.
                        var fieldIdentifier = unaryFieldDataConditionFilter.FieldIdentifier;

                        // The template and version test is part of the ExtendedRealmQuery;
                        // grouping and picking the latest entry per issue then run in memory with
                        // the same ordering as the other handlers. Unlike the linked handlers, the
                        // running matchingIds doesn't narrow this query.
                        var queryResults = (new ExtendedRealmQuery<RealmIssueFieldHistory>(projectRealm)
                            .Where(h =>
                                h.IssueTemplate.Code == fieldIdentifier.EntityTemplateCode &&
                                h.IssueFieldTemplate.VersionReference == fieldIdentifier.VersionReference)
                            .ToList()
                            .GroupBy(h => h.IssueId)
                            .Select(g =>
                                g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue)
                                    .ThenByDescending(h => h.CreatedDate).FirstOrDefault()));

                        // Emptiness is judged on the latest entry only: an issue whose latest
                        // value was cleared is excluded even if an older entry had a value.
                        var issuesWithNotEmptyField = new HashSet<string>(queryResults.Where(h => !string.IsNullOrEmpty(h.Value))
                            .Select(h => h?.IssueId).Where(i => i != null).ToList());

                        if (matchingIds == null)
                        {
                            matchingIds = new HashSet<string>(issuesWithNotEmptyField);
                        }
                        else
                        {
                            // Example: filters on two fields give {A,B} and {B}; only B has both
                            // fields filled.
                            matchingIds.RemoveWhere(id => !issuesWithNotEmptyField.Contains(id));
                        }
                    }

                    return matchingIds;
                });

            // Empty handler: an issue matches when its template defines the field and either its
            // latest value is empty or it has no history for that field at all.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler(
                (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds)
                    => {
                    var unaryFieldDataConditionFiltersForIsEmptySearch =
                        unaryFieldDataConditionFilters
                            .Where(f => f.UnaryOperator == UnaryOperator.Empty)
                            .ToList();

                    if (!unaryFieldDataConditionFiltersForIsEmptySearch.Any())
                    {
                        return default;
                    }

                    HashSet<string> matchingIds = null;
                    foreach (var unaryFieldDataConditionFilter in unaryFieldDataConditionFiltersForIsEmptySearch)
                    {
                        // Removed from the unary list once applied.
                        unaryFieldDataConditionFilters.Remove(unaryFieldDataConditionFilter);

                        var fieldIdentifier = unaryFieldDataConditionFilter.FieldIdentifier;

                        var queryResults = (new ExtendedRealmQuery<RealmIssueFieldHistory>(projectRealm)
                                .Where(h => h.IssueTemplate.Code == fieldIdentifier.EntityTemplateCode && h.IssueFieldTemplate.VersionReference == fieldIdentifier.VersionReference)
                                .ToList()
                                .GroupBy(h => h.IssueId)
                                .Select(g =>
                                    g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue)
                                        .ThenByDescending(h => h.CreatedDate).FirstOrDefault()));


                        // The same not-empty set as in the handler above; the empty result is its
                        // complement within the eligible issues.
                        var issuesWithNotEmptyField = new HashSet<string>(queryResults.Where(h => !string.IsNullOrEmpty(h.Value))
                            .Select(h => h?.IssueId).Where(i => i != null).ToList());

                        // Ids of issue templates that have a field template with this template
                        // code and version reference; grouping by IssueTemplateId yields each
                        // template id once.
                        var issueTemplateIds = new HashSet<string>(new ExtendedRealmQuery<RealmIssueFieldTemplate>(projectRealm)
                            .Where(ft => ft.IssueTemplate.Code == fieldIdentifier.EntityTemplateCode &&
                                         ft.VersionReference == fieldIdentifier.VersionReference)
                            .ToList()
                            .GroupBy(ft => ft.IssueTemplateId)
                            .Select(g => g.Key));

                       

                        // Every issue is loaded and checked. Example: template T defines the
                        // field, issue A's latest value is set, B's latest value is empty and C
                        // has no history row; the not-empty set is {A}, so B and C match. An issue
                        // whose template lacks the field never matches.
                        var issuesWithEmptyField = new HashSet<string>(projectRealm.All<RealmIssue>().ToList()
                            .Where(i =>
                                issueTemplateIds.Contains(i.IssueTemplateId) && !issuesWithNotEmptyField.Contains(i.Id))
                            .Select(i => i.Id));


                        if (matchingIds == null)
                        {
                            matchingIds = new HashSet<string>(issuesWithEmptyField);
                        }
                        else
                        {
                            matchingIds.RemoveWhere(id => !issuesWithEmptyField.Contains(id));
                        }
                    }

                    return matchingIds;
                });


            // Field-value predicate handler: keeps issues whose latest value, converted to the
            // filter's value type, satisfies the value predicate and, when one is given, the
            // metadata predicate.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler(
                (attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds)
                    => {
                    // Checks the whole list, not a subset: when it holds any filter, all of them
                    // are handled here.
                    if (!predicateFieldDataConditionFilters.Any())
                    {
                        return default;
                    }

                    HashSet<string> matchingIds = null;
                    // Iterates a copy because each filter is removed from the list inside the
                    // loop.
                    foreach (var predicateFieldDataCondition in predicateFieldDataConditionFilters.ToList())
                    {
                        predicateFieldDataConditionFilters.Remove(predicateFieldDataCondition);

                        var fieldIdentifier = predicateFieldDataCondition.FieldIdentifier;
                        // All history rows of the identified field across issues, materialized so
                        // that synthetic entries can be appended when the flag below is set.
                        List<RealmIssueFieldHistory> queryResults = new ExtendedRealmQuery<RealmIssueFieldHistory>(projectRealm)
                            .Where(h =>
                                h.IssueTemplate.Code == fieldIdentifier.EntityTemplateCode &&
                                h.IssueFieldTemplate.VersionReference == fieldIdentifier.VersionReference).ToList();

                        IEnumerable<RealmIssueFieldHistory> issueFieldTemplateHistories;

                        // With this flag, issues of the template that have no recorded value still
                        // get an entry, so a predicate that accepts a missing value can match
                        // them.
                        if (predicateFieldDataCondition.EvaluateForEmptyValue)
                        {
                            // EvaluateForEmptyValue is a sugar syntax to evaluate field history entity for missing template fields
                            // there is no History here, but template, the only way to evaluate template vs history is to create not existing history(creation history)
                            var createHistoryForEmptyIssueFieldTemplateId =
                                new ExtendedRealmQuery<RealmIssue>(projectRealm)
                                    .Where(f => f.IssueTemplate.Code == fieldIdentifier.EntityTemplateCode).ToList()
                                    .SelectMany(i =>
                                        projectRealm.All<RealmIssueFieldTemplate>().Where(fft =>
                                            fft.IssueTemplateId == i.IssueTemplate.Id &&
                                            fft.VersionReference ==
                                            fieldIdentifier.VersionReference).ToList()
                                            .Select(fft => new {Issue = i, IssueFieldTemplate = fft}))
                                    .Select(x => new RealmIssueFieldHistory()
                                    {
                                        Id = null,
                                        CreatedByUser = null,
                                        CreatedDate = DateTimeOffset.MinValue,
                                        CreatedByUserId = null,
                                        Meta = null,
                                        NeedSync = false,
                                        SyncedDate = DateTimeOffset.MinValue,
                                        ReceivedDate = DateTimeOffset.MinValue,
                                        Value = null,

                                        Issue = x.Issue,
                                        IssueId = x.Issue.Id,
                                        IssueFieldTemplate = x.IssueFieldTemplate,
                                        IssueFieldTemplateId = x.IssueFieldTemplate.Id,
                                        IssueTemplate = x.IssueFieldTemplate.IssueTemplate,
                                        IssueTemplateId = x.IssueFieldTemplate.IssueTemplateId,
                                        IssueFieldVersionReference = x.IssueFieldTemplate.VersionReference
                                    }).ToList();

                            // The synthetic entries have CreatedDate and ReceivedDate MinValue,
                            // so they sort as the oldest entry and real entries win when present.
                            queryResults = queryResults.Concat(createHistoryForEmptyIssueFieldTemplateId).ToList();
                        }

                        // One entry per issue, chosen as in the other handlers; with
                        // EvaluateForEmptyValue, an issue with no real history ends up with its
                        // synthetic entry, whose Value and Meta are null.
                        issueFieldTemplateHistories = queryResults.GroupBy(h => h.IssueId)
                            .Select(g =>
                                g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue)
                                    .ThenByDescending(h => h.CreatedDate).FirstOrDefault());

                        // The value predicate arrives untyped; it must be a one-parameter lambda
                        // returning bool whose parameter type equals FieldValueType, the type the
                        // values are converted to below.
                        var valuePredicateExpression = predicateFieldDataCondition.GenericValuePredicateExpression as LambdaExpression;
                        if (valuePredicateExpression == null || valuePredicateExpression.ReturnType != typeof(bool) ||
                            valuePredicateExpression.Parameters.Count != 1 ||
                            valuePredicateExpression.Parameters[0].Type != predicateFieldDataCondition.FieldValueType)
                        {
                            throw new Exception(
                                "Incorrect predicate expression. It should be a lambda expression Func<TValue,bool>");
                        }

                        // Compiled once per filter and called through DynamicInvoke with the boxed
                        // converted value, because its parameter type is only known at run time.
                        var valuePredicateCompiledLambda = valuePredicateExpression.Compile();
                        // Optional; when it is absent, only the value predicate decides.
                        var metaDataPredicateCompiledLambda = predicateFieldDataCondition.MetaDataPredicateExpression?.Compile();

                        // Without the flag, issues whose latest value is null or empty are dropped
                        // before conversion, so the predicate never sees them; with the flag they
                        // stay and reach the conversion step.
                        if (!predicateFieldDataCondition.EvaluateForEmptyValue)
                        {
                            issueFieldTemplateHistories =
                                issueFieldTemplateHistories.Where(h => !string.IsNullOrEmpty(h.Value));
                        }

                        HashSet<string> issuesWithMatchingFieldValue = new HashSet<string>(issueFieldTemplateHistories
                            .Where(h =>
                            {
                                object fieldValue = null;

                                // DateTime and TimeSpan values are read from the Meta JSON, not
                                // from Value; an entry without Meta is rejected outright, which
                                // covers every synthetic entry.
                                if ((predicateFieldDataCondition.FieldValueType == typeof(DateTime) ||
                                     predicateFieldDataCondition.FieldValueType == typeof(TimeSpan)) &&
                                    string.IsNullOrEmpty(h.Meta))
                                {
                                    return false;
                                }
                                else if (predicateFieldDataCondition.FieldValueType == typeof(DateTime))
                                {
                                    // Meta is parsed as a JSON object with date and time keys;
                                    // DateTime.Parse reads the date under the current culture.
                                    var metaData = JObject.Parse(h.Meta);
                                    var date = metaData["date"]?.ToString();
                                    var time = metaData["time"]?.ToString();
                                    var fieldHistoryValue = DateTime.Parse(date);

                                    // sometimes we have a date time but not time, so check for nulls in this case
                                    if (!string.IsNullOrEmpty(time))
                                    {
                                        // Example: a date-only string parses to midnight, and a
                                        // time of 14:30 parses to a TimeSpan of 14 h 30 min that
                                        // is added to it, giving 14:30 on that day.
                                        fieldHistoryValue = fieldHistoryValue.Add(TimeSpan.Parse(time));
                                    }

                                    fieldValue = fieldHistoryValue;
                                }
                                else if (predicateFieldDataCondition.FieldValueType == typeof(TimeSpan))
                                {
                                    var metaData = JObject.Parse(h.Meta);
                                    var time = metaData["time"]?.ToString();
                                    // TimeSpan fields use only the time key of Meta; the date key
                                    // isn't read.
                                    var fieldHistoryValue = TimeSpan.Parse(time);
                                    fieldValue = fieldHistoryValue;
                                }
                                else
                                {
                                    try
                                    {
                                        // Other types are converted from the stored string with
                                        // Convert.ChangeType; for a null Value it returns null for
                                        // reference types such as string and throws for value
                                        // types such as int, so such an entry ends in the catch
                                        // below.
                                        fieldValue = Convert.ChangeType(h.Value,
                                            predicateFieldDataCondition.FieldValueType);
                                    }
                                    catch (Exception e)
                                    {
                                        // A value that doesn't convert, such as text under an int
                                        // filter, excludes this issue instead of failing the whole
                                        // search.
                                        _logger.Error(e);
                                        return false;
                                    }
                                }

                                // The cast holds because the lambda's return type was checked to
                                // be bool above.
                                var predicateMatchResult = (bool) valuePredicateCompiledLambda.DynamicInvoke(fieldValue);

                                if (predicateMatchResult &&
                                    metaDataPredicateCompiledLambda != null)
                                {
                                    // The metadata predicate gets the raw Meta string and runs
                                    // only after the value has matched; both must hold.
                                    predicateMatchResult &= metaDataPredicateCompiledLambda.Invoke(h.Meta);
                                }

                                return predicateMatchResult;
                            })
                            .Select(h => h?.IssueId)
                            .Where(i => i != null)
                            .ToList());

                        // Each predicate filter narrows the set further, so an issue stays only if
                        // it satisfies every predicate filter.
                        if (matchingIds == null)
                        {
                            matchingIds = new HashSet<string>(issuesWithMatchingFieldValue);
                        }
                        else
                        {
                            matchingIds.RemoveWhere(id => !issuesWithMatchingFieldValue.Contains(id));
                        }
                    }

                    // The list was non-empty, so the loop ran at least once and this is the
                    // intersection, possibly empty.
                    return matchingIds;
                });
            



            // Returned with every handler above registered, in the order shown.
            return realmSubQueryRealmQueryBuilderDecorator;
        }
    }
}
