/*
 * Narrows an issue search by filters on linked status and assignee records, and returns the set of
 * issue IDs that pass them. Each method picks the linked filters aimed at one linked type and
 * removes them from the caller's list. It rewrites each filter's generic predicate through the
 * project realm's abstraction mapping registry, compiles it, and runs it in memory over all stored
 * records of that type. Successive filters of one kind are combined by intersecting their ID sets.
 * A null result means no filter of that kind was present, while an empty set means filters were
 * present but nothing matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Search;
using Business.Service.Search;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Service.Realm;
using Realms;
using ReactiveUI;

namespace Business.Service.Issue
{
#pragma warning disable CS0282

    internal partial class IssueSearchService :
        IIssueSearchService,
        IRealmSearchService<RealmIssue, IIssue>
    {
        #region Private members

        #region SearchIssueStatuses

        /// <summary>
        /// For each status filter in linkedAttributeFilters, an issue passes if at least one of its
        /// status records matches that filter; different filters may be satisfied by different
        /// records of the same issue.
        /// </summary>
        private HashSet<string> IssueStatusSearch(
            IList<IAttributeFilter<IIssue>> attributeFilters,
            IList<ILinkedEntityAttributeFilter> linkedAttributeFilters,
            IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters,
            IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters,
            IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters,
            HashSet<string> matchingEntityIds
        )
        {
            // Null means no constraint yet. It is returned as null when no filter targets this
            // type, which lets callers tell that apart from an empty set.
            HashSet<string> matchingIds = null;

            // Copied with ToList so that removing entries from linkedAttributeFilters inside the
            // loop does not disturb the enumeration.
            var statusFilters = linkedAttributeFilters
                .Where(f => f.LinkedEntityType == typeof(IIssueStatus))
                .ToList();

            if (statusFilters.Any())
            {
                foreach (var statusFilter in statusFilters)
                {
                    // Removing the filter consumes it, so the caller's list no longer holds it
                    // after this method returns.
                    linkedAttributeFilters.Remove(statusFilter);

                    // The registry entry for the interface type rewrites a predicate written
                    // against IIssueStatus into one the realm-side searchable type can run; the
                    // cast assumes the visitor returns a lambda.
                    var expression = this.GetAbstractionMappingRegistry(this.projectRealm)[typeof(IIssueStatus)]
                        .Visit(statusFilter.GenericPredicateExpression) as LambdaExpression;

                    var realmPredicate = expression.Compile() as Func<IRealmSearchableIssueStatus, bool>;

                    // Runs on the realm thread through the projection service and materialises
                    // every status record with ToList before filtering, so the compiled delegate
                    // runs in memory rather than as a Realm query. The matchingIds test reads the
                    // set as earlier filters left it, so each later filter only scans issues still
                    // in the running result.
                    var matchStatusIssueIds = this.projectProjectionRealmService.ExecuteInRealmThread<List<string>>(realm => realm
                        .All<RealmIssueStatus>()
                        .ToList()
                        .Where(e => matchingIds == null || matchingIds.Contains(e.IssueId))
                        .Where(e => realmPredicate(e))
                        .Select(a => a.IssueId)
                        .Distinct()
                        .ToList());

                    // The first filter seeds the set. Later filters intersect with it: if the
                    // first yields {A, B, C} and the second yields {B}, RemoveWhere leaves {B}. An
                    // empty result from any filter empties the set for all later filters.
                    if (matchingIds == null)
                    {
                        matchingIds = new HashSet<string>(matchStatusIssueIds);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchStatusIssueIds);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }
            }

            return matchingIds;
        }

        #endregion
    
        #region SearchIssueStatusHistories

        /// <summary>
        /// Works like the status search, but over status history filters found in
        /// linkedAttributeFilters, and tests only each issue's newest history entry against each
        /// filter.
        /// </summary>
        private HashSet<string> IssueStatusHistorySearch1(
            IList<IAttributeFilter<IIssue>> attributeFilters,
            IList<ILinkedEntityAttributeFilter> linkedAttributeFilters,
            IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters,
            IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters,
            IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters,
            HashSet<string> matchingEntityIds
        )
        {
            HashSet<string> matchingIds = null;

            var statusHistoryFilters = linkedAttributeFilters
                .Where(f => f.LinkedEntityType == typeof(IIssueStatusHistory))
                .ToList();

            if (statusHistoryFilters.Any())
            {
                foreach (var statusHistoryFilter in statusHistoryFilters)
                {
                    linkedAttributeFilters.Remove(statusHistoryFilter);

                    var expression = this.GetAbstractionMappingRegistry(this.projectRealm)[typeof(IIssueStatusHistory)]
                        .Visit(statusHistoryFilter.GenericPredicateExpression) as LambdaExpression;

                    var realmPredicate = expression.Compile() as Func<RealmIssueStatusHistory, bool>;

                    // The newest entry per issue is chosen by ReceivedDate descending, with a null
                    // ReceivedDate treated as DateTimeOffset.MaxValue, so an entry not yet
                    // received wins over any received one; ties fall to CreatedDate descending.
                    // Issues with no history entries never form a group and so never pass.
                    var matchStatusIssueIds = this.projectRealm
                        .All<RealmIssueStatusHistory>()
                        .ToList()
                        .Where(a => matchingIds == null || matchingIds.Contains(a.IssueId))
                        .GroupBy(h => h.IssueId)
                        .Select(g => g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(h => h.CreatedDate).FirstOrDefault())
                        .Where(realmPredicate)
                        .Select(a => a.IssueId)
                        .Distinct()
                        .ToList();

                    if (matchingIds == null)
                    {
                        matchingIds = new HashSet<string>(matchStatusIssueIds);
                    }
                    else
                    {
                        // Intersects as in IssueStatusSearch, so an issue survives only if its
                        // newest entry satisfies every filter handled here.
                        var localIds = new HashSet<string>(matchStatusIssueIds);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }
            }

            return matchingIds;
        }

        /// <summary>
        /// Handles status history filters placed in linkedHistoryAttributeFilters instead. An issue
        /// passes a filter if any of its history entries matches, not only the newest.
        /// </summary>
        private HashSet<string> IssueStatusHistorySearch2(
            IList<IAttributeFilter<IIssue>> attributeFilters,
            IList<ILinkedEntityAttributeFilter> linkedAttributeFilters,
            IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters,
            IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters,
            IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters,
            HashSet<string> matchingEntityIds
        )
        {
            HashSet<string> matchingIds = null;

            var statusHistoryFilters = linkedHistoryAttributeFilters
                .Where(f => f.LinkedEntityType == typeof(IIssueStatusHistory))
                .ToList();

            if (statusHistoryFilters.Any())
            {
                foreach (var statusHistoryFilter in statusHistoryFilters)
                {
                    // Removes from the history list rather than linkedAttributeFilters, so this
                    // method and IssueStatusHistorySearch1 never consume the same filter.
                    linkedHistoryAttributeFilters.Remove(statusHistoryFilter);

                    var expression = this.GetAbstractionMappingRegistry(this.projectRealm)[typeof(IIssueStatusHistory)]
                        .Visit(statusHistoryFilter.GenericPredicateExpression) as LambdaExpression;

                    var realmPredicate = expression.Compile() as Func<RealmIssueStatusHistory, bool>;

                    // There is no grouping here, so every entry is tested. Distinct collapses an
                    // issue matched by several of its entries into one ID.
                    var matchStatusIssueIds = this.projectRealm
                        .All<RealmIssueStatusHistory>()
                        .ToList()
                        .Where(a => matchingIds == null || matchingIds.Contains(a.IssueId))
                        .Where(realmPredicate)
                        .Select(a => a.IssueId)
                        .Distinct()
                        .ToList();

                    if (matchingIds == null)
                    {
                        matchingIds = new HashSet<string>(matchStatusIssueIds);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchStatusIssueIds);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }
            }

            return matchingIds;
        }

        #endregion
        
        #region SearchIssueAssignees

        /// <summary>
        /// Applies the newest-entry scheme of IssueStatusHistorySearch1 to assignee records, so
        /// each filter sees only the issue's latest assignee entry.
        /// </summary>
        private HashSet<string> IssueAssigneeSearch1(
            IList<IAttributeFilter<IIssue>> attributeFilters,
            IList<ILinkedEntityAttributeFilter> linkedAttributeFilters,
            IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters,
            IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters,
            IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters,
            HashSet<string> matchingEntityIds
        )
        {
            HashSet<string> matchingIds = null;

            // Filters are selected by the generic IVirtualAssignee<IIssue> type, which also keys
            // the mapping registry lookup below.
            var assigneeFilters = linkedAttributeFilters
                .Where(f => f.LinkedEntityType == typeof(IVirtualAssignee<IIssue>))
                .ToList();
            
            if (assigneeFilters.Any())
            {
                foreach (var assigneeFilter in assigneeFilters)
                {
                    linkedAttributeFilters.Remove(assigneeFilter);

                    var expression = this.GetAbstractionMappingRegistry(this.projectRealm)[typeof(IVirtualAssignee<IIssue>)]
                        .Visit(assigneeFilter.GenericPredicateExpression) as LambdaExpression;

                    var realmPredicate = expression.Compile() as Func<RealmIssueAssignee, bool>;

                    // Despite its name, matchStatusIssueIds holds assignee matches. Ordering ties
                    // on ReceivedDate, including two null dates, fall to CreatedDate descending;
                    // issues without any assignee record are excluded by every assignee filter.
                    var matchStatusIssueIds = this.projectRealm
                        .All<RealmIssueAssignee>()
                        .ToList()
                        .Where(a => matchingIds == null || matchingIds.Contains(a.IssueId))
                        .GroupBy(h => h.IssueId)
                        .Select(g => g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(h => h.CreatedDate).FirstOrDefault())
                        .Where(realmPredicate)
                        .Select(a => a.IssueId)
                        .Distinct()
                        .ToList();

                    if (matchingIds == null)
                    {
                        matchingIds = new HashSet<string>(matchStatusIssueIds);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchStatusIssueIds);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }
            }

            return matchingIds;
        }
        
        /// <summary>
        /// Tests every assignee record taken from linkedHistoryAttributeFilters, so an issue passes
        /// a filter if any of its assignee records matches it.
        /// </summary>
        private HashSet<string> IssueAssigneeSearch2(
            IList<IAttributeFilter<IIssue>> attributeFilters,
            IList<ILinkedEntityAttributeFilter> linkedAttributeFilters,
            IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters,
            IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters,
            IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters,
            HashSet<string> matchingEntityIds
        )
        {
            HashSet<string> matchingIds = null;

            var assigneeFilters = linkedHistoryAttributeFilters
                .Where(f => f.LinkedEntityType == typeof(IVirtualAssignee<IIssue>))
                .ToList();

            if (assigneeFilters.Any())
            {
                foreach (var assigneeFilter in assigneeFilters)
                {
                    // Consuming the filter from the history list keeps IssueAssigneeSearch1, which
                    // reads linkedAttributeFilters, from seeing it.
                    linkedHistoryAttributeFilters.Remove(assigneeFilter);

                    var expression = this.GetAbstractionMappingRegistry(this.projectRealm)[typeof(IVirtualAssignee<IIssue>)]
                        .Visit(assigneeFilter.GenericPredicateExpression) as LambdaExpression;

                    var realmPredicate = expression.Compile() as Func<RealmIssueAssignee, bool>;

                    // As in the other methods, all records are loaded into memory before the
                    // compiled predicate runs, and records of issues already dropped are skipped.
                    var matchStatusIssueIds = this.projectRealm
                        .All<RealmIssueAssignee>()
                        .ToList()
                        .Where(a => matchingIds == null || matchingIds.Contains(a.IssueId))
                        .Where(realmPredicate)
                        .Select(a => a.IssueId)
                        .Distinct()
                        .ToList();

                    // The first filter seeds the set and later ones intersect, so the result holds
                    // the issues passing every assignee history filter.
                    if (matchingIds == null)
                    {
                        matchingIds = new HashSet<string>(matchStatusIssueIds);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchStatusIssueIds);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }
            }

            // Null when linkedHistoryAttributeFilters held no assignee filter, leaving assignee
            // history unconstrained for the caller.
            return matchingIds;
        }
        
        #endregion
        #endregion
    }
}
