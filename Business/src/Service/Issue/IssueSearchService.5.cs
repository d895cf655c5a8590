/*
 * Turns linked-entity filters from an issue search into sets of matching issue ids. Each method
 * handles one linked type: virtual controller, controller history, field scanning history, NFC
 * scanning history, location tag or drawing tag. It takes the filters of its type out of the
 * caller's list and rewrites each filter's expression through the mapping registry from dmx into a
 * compiled predicate over a realm type. It then intersects the ids matched by each filter. A
 * method returns null when its list has no filter of its type, so the caller can tell "no
 * constraint" from "nothing matched". The methods share dmx, projectRealm and
 * projectProjectionRealmService, and they need mutable filter lists because they remove entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Service.Search;
using Business.Service.Search;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Projection;
using Data.RealmDatabase.Service.Realm;
using Realms;

namespace Business.Service.Issue
{
    internal partial class IssueSearchService : Business.Contract.Service.Issue.IIssueSearchService, IRealmSearchService<RealmIssue, Business.Contract.Model.Issue.IIssue>
    {
        private sealed partial class IssueFilterScope
        {
            /// <summary>
            /// Matches issues by the most recent controller record of each issue, using only
            /// filters from linkedAttributeFilters whose linked type is the virtual controller
            /// abstraction.
            /// </summary>
            internal HashSet<string> GetMatchingIdsFromAttributeFilters(
                IList<IAttributeFilter<Business.Contract.Model.Issue.IIssue>> attributeFilters,
                IList<ILinkedEntityAttributeFilter> linkedAttributeFilters,
                IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters,
                IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters,
                IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters,
                HashSet<string> matchingEntityIds)
            {
                // The filters are copied with ToList, so removing them from linkedAttributeFilters
                // inside the loop below does not change the sequence being enumerated.
                var virtualInspectorAttributeFilters = linkedAttributeFilters
                    .Where(f => f.LinkedEntityType == typeof(IVirtualController<Business.Contract.Model.Issue.IIssue>))
                    .ToList();

                if (!virtualInspectorAttributeFilters.Any())
                {
                    // Null means this kind of filter is absent and should not narrow the search;
                    // an empty set would instead mean no issue matched.
                    return null;
                }

                // Stays null until the first filter has been evaluated, and the query below uses
                // that to scan every controller record on the first pass only.
                HashSet<string> matchingIds = null;

                foreach (var linkedEntityAttributeFilter in virtualInspectorAttributeFilters)
                {
                    // The filter is taken out of the caller's list, so code that reads the list
                    // afterwards no longer sees it.
                    linkedAttributeFilters.Remove(linkedEntityAttributeFilter);

                    // The registry entry for the controller abstraction rewrites the filter
                    // expression into a lambda over RealmIssueController, which is compiled into
                    // an in-memory delegate; the casts rely on the registry producing exactly that
                    // lambda type.
                    Func<RealmIssueController, bool> realmPredicate = (dmx.GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualController<Business.Contract.Model.Issue.IIssue>)].Visit(linkedEntityAttributeFilter.GenericPredicateExpression) as LambdaExpression).Compile() as Func<RealmIssueController, bool>;

                    // After the first filter, only records of issues still in matchingIds are
                    // considered. Each issue's records are then reduced to one: records without
                    // ReceivedDate rank first as MaxValue, then the latest ReceivedDate, with ties
                    // broken by the latest CreatedDate. For example, records received at t1 and t2
                    // plus one unreceived record leave only the unreceived one. The predicate is
                    // tested on that single record.
                    List<string> matchingIssueIds = projectRealm.All<RealmIssueController>().ToList().Where(a => matchingIds == null || matchingIds.Contains(a.IssueId))
                        .GroupBy(h => h.IssueId).Select(g =>
                            g.OrderByDescending(h =>
                                {
                                    if (!h.ReceivedDate.HasValue)
                                    {
                                        return DateTimeOffset.MaxValue;
                                    }

                                    return h.ReceivedDate.GetValueOrDefault();
                                })
                                .ThenByDescending(h => h.CreatedDate).FirstOrDefault())
                                    .ToList().Where(realmPredicate).Select(a => a.IssueId).Distinct().ToList();

                    // The first filter seeds the result; later filters can only shrink it.
                    if (matchingIds == null)
                    {
                        matchingIds = new HashSet<string>(matchingIssueIds);
                    }
                    else
                    {
                        // Intersection with the current filter's ids: {A,B,C} followed by {B,C,D}
                        // leaves {B,C}.
                        var localIds = new HashSet<string>(matchingIssueIds);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                // Holds only issues that passed every controller filter, and may be empty.
                return matchingIds;
            }

            /// <summary>
            /// Same flow as the method above, but it reads linkedHistoryAttributeFilters and does
            /// not reduce records to the latest one per issue, so an issue matches when any record
            /// in its controller history satisfies the predicate.
            /// </summary>
            internal HashSet<string> GetMatchingIdsFromHistoryAttributeFilters(IList<IAttributeFilter<Business.Contract.Model.Issue.IIssue>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
            {
                var virtualInspectorAttributeFilters = linkedHistoryAttributeFilters
                    .Where(f => f.LinkedEntityType == typeof(IVirtualController<Business.Contract.Model.Issue.IIssue>))
                    .ToList();

                if (!virtualInspectorAttributeFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;

                foreach (var linkedEntityAttributeFilter in virtualInspectorAttributeFilters)
                {
                    // Removal from linkedHistoryAttributeFilters keeps later readers of that list
                    // from seeing this filter again.
                    linkedHistoryAttributeFilters.Remove(linkedEntityAttributeFilter);

                    Func<RealmIssueController, bool> realmPredicate = (dmx.GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualController<Business.Contract.Model.Issue.IIssue>)].Visit(linkedEntityAttributeFilter.GenericPredicateExpression) as LambdaExpression).Compile() as Func<RealmIssueController, bool>;

                    // The predicate runs over every remaining controller record, and Distinct
                    // collapses issues that have several matching records into a single id.
                    List<string> matchingIssueIds = projectRealm.All<RealmIssueController>().ToList().Where(a => matchingIds == null || matchingIds.Contains(a.IssueId))
                        .ToList().Where(realmPredicate).Select(a => a.IssueId).Distinct().ToList();

                    if (matchingIds == null)
                    {
                        matchingIds = new HashSet<string>(matchingIssueIds);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingIssueIds);
                        // Keeps only ids matched by all history filters seen so far.
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            }

            /// <summary>
            /// Matches issues through field scanning projection rows. It takes filters of the
            /// field-history scanning type from linkedAttributeFilters and evaluates them on the
            /// projection realm rather than on projectRealm.
            /// </summary>
            internal HashSet<string> GetMatchingIdsFromFieldHistoryAttributeFilters(IList<IAttributeFilter<Business.Contract.Model.Issue.IIssue>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
            {
                var virtualInspectorAttributeFilters = linkedAttributeFilters
                    .Where(f => f.LinkedEntityType == typeof(IVirtualFieldHistoryScanningInfo))
                    .ToList();

                if (!virtualInspectorAttributeFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;

                foreach (var linkedEntityAttributeFilter in virtualInspectorAttributeFilters)
                {
                    linkedAttributeFilters.Remove(linkedEntityAttributeFilter);
                    // The scanning-info registry entry rewrites the filter into a lambda over
                    // RealmIssueFieldScanningDataInputProjection.
                    var virtualFieldHistoryScanningInfof = dmx.GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualFieldHistoryScanningInfo)].Visit(linkedEntityAttributeFilter.GenericPredicateExpression) as LambdaExpression;

                    var realmPredicate = virtualFieldHistoryScanningInfof.Compile() as Func<RealmIssueFieldScanningDataInputProjection, bool>;

                    // The query runs inside ExecuteInRealmThread and returns only id strings, so
                    // no projection object is used outside the callback. Unlike the controller
                    // queries, it is not narrowed by earlier results; narrowing happens in the
                    // intersection below.
                    List<string> matchingIssueIds = projectProjectionRealmService.ExecuteInRealmThread(issueProjectionRealm =>
                    {
                        var matchingFieldScanningDataInputBaseProjections =
                        issueProjectionRealm.All<RealmIssueFieldScanningDataInputProjection>().Where(realmPredicate).ToList();

                        // Several projection rows for one issue yield one id after Distinct.
                        return matchingFieldScanningDataInputBaseProjections?.Select(a => a.IssueId).Distinct().ToList();
                    });

                    if (matchingIds == null)
                    {
                        matchingIds = new HashSet<string>(matchingIssueIds);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingIssueIds);
                        // Drops ids that the current scanning filter did not match.
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            }

            /// <summary>
            /// Same as the field scanning method, except that a projection row counts only when its
            /// raw scanning type equals the NFC value.
            /// </summary>
            internal HashSet<string> GetMatchingIdsFromFieldHistoryNFCAttributeFilters(IList<IAttributeFilter<Business.Contract.Model.Issue.IIssue>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
            {
                var virtualInspectorAttributeFilters = linkedAttributeFilters
                    .Where(f => f.LinkedEntityType == typeof(IVirtualFieldHistoryNFCScanningInfo))
                    .ToList();

                if (!virtualInspectorAttributeFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;

                foreach (var linkedEntityAttributeFilter in virtualInspectorAttributeFilters)
                {
                    linkedAttributeFilters.Remove(linkedEntityAttributeFilter);
                    var expression = dmx.GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualFieldHistoryNFCScanningInfo)].Visit(linkedEntityAttributeFilter.GenericPredicateExpression) as LambdaExpression;

                    var realmPredicate = expression.Compile() as Func<RealmIssueFieldScanningDataInputProjection, bool>;

                    // The raw NFC text comes from the same converter that writes ScanningTypeRaw,
                    // so the string comparison below matches stored values; it is computed once
                    // per filter, outside the realm callback.
                    var nfcScanningType = dmx._scanningTypeEnumConverter.ToString(ScanningType.NFC);

                    List<string> matchingIssueIds = projectProjectionRealmService.ExecuteInRealmThread(issueProjectionRealm =>
                    {
                        // Both conditions must hold on the same row; a row matching the predicate
                        // with a different scanning type does not count.
                        var matchingFieldScanningDataInputBaseProjections =
                            issueProjectionRealm.All<RealmIssueFieldScanningDataInputProjection>().Where(realmPredicate).Where(a => a.ScanningTypeRaw.Equals(nfcScanningType)).ToList();

                        return matchingFieldScanningDataInputBaseProjections.Select(a => a.IssueId).Distinct().ToList();
                    });

                    if (matchingIds == null)
                    {
                        matchingIds = new HashSet<string>(matchingIssueIds);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingIssueIds);
                        // An issue must have matching NFC rows for every NFC filter, though the
                        // matches may come from different rows.
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            }


            /// <summary>
            /// Matches issues through location tags: a tag that satisfies the filter contributes
            /// every issue attached to the tag's location.
            /// </summary>
            internal HashSet<string> GetMatchingIdsFromVirtualLocationTagAttributeFilters(
                IList<IAttributeFilter<Business.Contract.Model.Issue.IIssue>> attributeFilters,
                IList<ILinkedEntityAttributeFilter> linkedAttributeFilters,
                IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters,
                IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters,
                IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters,
                HashSet<string> matchingEntityIds)
            {
                var locationTagAttributeFilters = linkedAttributeFilters
                    .Where(f => f.LinkedEntityType == typeof(IVirtualLocationTag<Business.Contract.Model.Issue.IIssue>))
                    .ToList();

                // Null when no location-tag filter is present, as in the other methods.
                if (!locationTagAttributeFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;

                foreach (var linkedEntityAttributeFilter in locationTagAttributeFilters)
                {
                    linkedAttributeFilters.Remove(linkedEntityAttributeFilter);

                    // The location-tag registry entry produces a predicate over RealmLocationTag.
                    Func<RealmLocationTag, bool> realmPredicate = (dmx.GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualLocationTag<Business.Contract.Model.Issue.IIssue>)].Visit(linkedEntityAttributeFilter.GenericPredicateExpression) as LambdaExpression).Compile() as Func<RealmLocationTag, bool>;

                    // Tags are filtered in memory, and each match expands to its location's
                    // issues. For example, two matching tags on location L with issues X and Y
                    // give X, Y, X, Y, which Distinct reduces to X and Y.
                    List<string> matchingIssueIds = projectRealm.All<RealmLocationTag>().Where(realmPredicate).ToList().SelectMany(x => x.Location.Issues).Select(issue => issue.Id).Distinct().ToList();

                    if (matchingIds == null)
                    {
                        matchingIds = new HashSet<string>(matchingIssueIds);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingIssueIds);
                        // Issues must sit at a location matched by each location-tag filter in
                        // turn.
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            }

            /// <summary>
            /// Mirrors the location-tag method for drawing tags: a matching tag contributes every
            /// issue linked to the tag's drawing.
            /// </summary>
            internal HashSet<string> GetMatchingIdsFromVirtualDrawingTagAttributeFilters(
                IList<IAttributeFilter<Business.Contract.Model.Issue.IIssue>> attributeFilters,
                IList<ILinkedEntityAttributeFilter> linkedAttributeFilters,
                IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters,
                IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters,
                IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters,
                HashSet<string> matchingEntityIds)
            {
                var drawingTagAttributeFilters = linkedAttributeFilters
                    .Where(f => f.LinkedEntityType == typeof(IVirtualDrawingTag<Business.Contract.Model.Issue.IIssue>))
                    .ToList();

                if (!drawingTagAttributeFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;

                foreach (var linkedEntityAttributeFilter in drawingTagAttributeFilters)
                {
                    // Drawing-tag filters are removed from linkedAttributeFilters like the other
                    // filter kinds handled here.
                    linkedAttributeFilters.Remove(linkedEntityAttributeFilter);

                    Func<RealmDrawingTag, bool> realmPredicate = (dmx.GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualDrawingTag<Business.Contract.Model.Issue.IIssue>)].Visit(linkedEntityAttributeFilter.GenericPredicateExpression) as LambdaExpression).Compile() as Func<RealmDrawingTag, bool>;

                    // Each matching drawing tag expands to its drawing's issues, and duplicates
                    // from several tags on one drawing are removed.
                    List<string> matchingIssueIds = projectRealm.All<RealmDrawingTag>().Where(realmPredicate).ToList().SelectMany(x => x.Drawing.Issues).Select(issue => issue.Id).Distinct().ToList();

                    if (matchingIds == null)
                    {
                        matchingIds = new HashSet<string>(matchingIssueIds);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingIssueIds);
                        // Intersection across drawing-tag filters keeps issues linked to drawings
                        // matched by every filter.
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                // Null only when no drawing-tag filter was present; otherwise a possibly empty
                // set.
                return matchingIds;
            }
        }
    }
}
