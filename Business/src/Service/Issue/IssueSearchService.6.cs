/*
 * Narrows an issue search by its "is set" and "is not set" unary field conditions. For each such
 * filter it builds the ids of issues whose latest history value for that field is non-empty, or
 * empty or missing, and intersects the sets across filters. Each method removes the filters it
 * handles from the caller's unaryFieldDataConditionFilters list, so the list afterwards holds only
 * the other conditions. Each method returns null when the list has no filter with its operator;
 * the remaining parameters are not read here.
 */
using Business.Contract.Model.Issue;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Search;
using Business.Service.Search;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Query;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business.Service.Issue
{
  internal partial class IssueSearchService : IIssueSearchService, IRealmSearchService<RealmIssue, IIssue>
  {
    #region IRealmSearchService<RealmIssue, IIssue>

    private static HashSet<string> GetIssueIdsWithSetFields(Realm projectRealm, IList<IAttributeFilter<IIssue>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
    {
      // The matching filters are copied to a separate list first because the loop removes them
      // from unaryFieldDataConditionFilters, and removing from the list being enumerated would
      // throw.
      List<IUnaryFieldDataConditionFilter> setUnaryFieldDataConditionFilters = unaryFieldDataConditionFilters.Where(f => f.UnaryOperator == UnaryOperator.IsSet).ToList();
      if (!setUnaryFieldDataConditionFilters.Any())
        return null;

      HashSet<string> result = null;
      foreach (IUnaryFieldDataConditionFilter unaryFieldDataConditionFilter in setUnaryFieldDataConditionFilters)
      {
        unaryFieldDataConditionFilters.Remove(unaryFieldDataConditionFilter);

        var fieldIdentifier = unaryFieldDataConditionFilter.FieldIdentifier;
        // The Realm query filters by template code and field version reference, then ToList
        // materializes it so grouping and ordering run in memory. Per issue the latest history
        // wins: ReceivedDate descending with null treated as MaxValue, so an entry with no
        // received date outranks one received at 10:00; CreatedDate breaks ties.
        IEnumerable<RealmIssueFieldHistory> latestFieldHistorys = new ExtendedRealmQuery<RealmIssueFieldHistory>(projectRealm)
          .Where(h => h.IssueTemplate.Code == fieldIdentifier.EntityTemplateCode && h.IssueFieldTemplate.VersionReference == fieldIdentifier.VersionReference)
          .ToList()
          .GroupBy(h => h.IssueId)
          .Select(g =>
              g
                  .OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue)
                  .ThenByDescending(h => h.CreatedDate)
                  .FirstOrDefault()
          );
        // Null and empty string both count as not set.
        HashSet<string> issuesWithNotEmptyField = new HashSet<string>(latestFieldHistorys.Where(h => !string.IsNullOrEmpty(h.Value)).Select(h => h?.IssueId).Where(i => i != null));
        // The first filter seeds the result and later ones intersect with it, so every field must
        // be set: filter A giving {1,2} and filter B giving {2,3} leaves {2}.
        if (result == null)
          result = new HashSet<string>(issuesWithNotEmptyField);
        else
          result.RemoveWhere(id => !issuesWithNotEmptyField.Contains(id));
      }

      return result;
    }

    private static HashSet<string> GetIssueIdsWithNotSetFields(Realm projectRealm, IList<IAttributeFilter<IIssue>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
    {
      List<IUnaryFieldDataConditionFilter> notSetUnaryFieldDataConditionFilters = unaryFieldDataConditionFilters.Where(f => f.UnaryOperator == UnaryOperator.IsNotSet).ToList();
      if (!notSetUnaryFieldDataConditionFilters.Any())
        return null;

      HashSet<string> result = null;
      foreach (IUnaryFieldDataConditionFilter unaryFieldDataConditionFilter in notSetUnaryFieldDataConditionFilters)
      {
        unaryFieldDataConditionFilters.Remove(unaryFieldDataConditionFilter);

        var fieldIdentifier = unaryFieldDataConditionFilter.FieldIdentifier;
        IEnumerable<RealmIssueFieldHistory> latestFieldHistorys = new ExtendedRealmQuery<RealmIssueFieldHistory>(projectRealm)
          .Where(h => h.IssueTemplate.Code == fieldIdentifier.EntityTemplateCode && h.IssueFieldTemplate.VersionReference == fieldIdentifier.VersionReference)
          .ToList()
          .GroupBy(h => h.IssueId)
          .Select(g =>
              g
                  .OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue)
                  .ThenByDescending(h => h.CreatedDate)
                  .FirstOrDefault()
          );
        HashSet<string> issuesWithNotEmptyField = new HashSet<string>(latestFieldHistorys.Where(h => !string.IsNullOrEmpty(h.Value)).Select(h => h?.IssueId).Where(i => i != null));
        // Only templates that define this field supply candidates, so an issue whose template
        // lacks the field is excluded rather than counted as not set.
        HashSet<string> issueTemplateIds = new HashSet<string>(new ExtendedRealmQuery<RealmIssueFieldTemplate>(projectRealm)
            .Where(ft => ft.IssueTemplate.Code == fieldIdentifier.EntityTemplateCode && ft.VersionReference == fieldIdentifier.VersionReference)
            .ToList()
            .GroupBy(ft => ft.IssueTemplateId)
            .Select(g => g.Key));

        // Loads every issue and keeps those of matching templates without a non-empty latest
        // value, which includes issues with no history for the field at all.
        HashSet<string> issuesWithEmptyField = new HashSet<string>(projectRealm.All<RealmIssue>().ToList().Where(i => issueTemplateIds.Contains(i.IssueTemplateId) && !issuesWithNotEmptyField.Contains(i.Id)).Select(i => i.Id));

        // As in the set case, later filters intersect, so an issue must lack every requested
        // field.
        if (result == null)
          result = new HashSet<string>(issuesWithEmptyField);
        else
          result.RemoveWhere(id => !issuesWithEmptyField.Contains(id));
      }

      return result;
    }

    #endregion IRealmSearchService<RealmIssue, IIssue>
  }
}
