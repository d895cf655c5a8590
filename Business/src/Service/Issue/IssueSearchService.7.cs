/*
 * Finds the issue ids whose latest recorded value for a field satisfies every predicate field
 * condition, where each condition has a value predicate and an optional metadata predicate. For
 * each condition it reads that field's history records from the project realm. When empty values
 * should count, it adds placeholder records for issues that have no history. It then keeps the
 * newest record per issue, converts its value to the condition's value type and runs the compiled
 * predicates. The id sets from successive conditions are intersected.
 */
using Business.Contract.Service.Issue;
using Business.Contract.Service.Search;
using Business.Service.Search;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Query;
using Newtonsoft.Json.Linq;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Business.Service.Issue
{
    internal partial class IssueSearchService : IIssueSearchService, IRealmSearchService<RealmIssue, Contract.Model.Issue.IIssue>
    {
        #region Search

        private HashSet<string> GetMatchingIdsFieldConditionFilters(
            IList<IAttributeFilter<Contract.Model.Issue.IIssue>> attributeFilters,
            IList<ILinkedEntityAttributeFilter> linkedAttributeFilters,
            IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters,
            IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters,
            IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters,
            HashSet<string> matchingEntityIds)
        {
            // Returning null rather than an empty set keeps "no predicate conditions" apart from
            // "conditions ran and nothing matched".
            if (!predicateFieldDataConditionFilters.Any())
            {
                return null;
            }

            HashSet<string> matchingIds = null;

            // The loop runs over a copy because each condition is removed from the caller's list.
            // Removing from the list being enumerated would throw, and afterwards the caller's
            // list no longer holds these conditions.
            foreach (var predicateFieldDataCondition in predicateFieldDataConditionFilters.ToList())
            {
                predicateFieldDataConditionFilters.Remove(predicateFieldDataCondition);

                var fieldIdentifier = predicateFieldDataCondition.FieldIdentifier;

                // All histories for the field, matched by template code and version reference, are
                // loaded into memory, so the grouping and predicates below run as LINQ to objects.
                var issueFieldHistories = projectRealm.Set<RealmIssueFieldHistory>()
                    .Where(h => h.IssueTemplate.Code == fieldIdentifier.EntityTemplateCode
                                && h.IssueFieldTemplate.VersionReference == fieldIdentifier.VersionReference)
                    .ToList();

                if (predicateFieldDataCondition.EvaluateForEmptyValue)
                {
                    var issueIdsWithHistory = new HashSet<string>(issueFieldHistories.Select(h => h.IssueId));
                    // Placeholders are built only for issues of this template with no history at
                    // all, one per field template matching the version reference. They carry a
                    // null Value and Meta and minimum dates, so they stand for an empty field.
                    var missingValueFieldHistories = projectRealm.Set<RealmIssue>()
                        .Where(f => f.IssueTemplate.Code == fieldIdentifier.EntityTemplateCode)
                        .ToList()
                        .Where(i => !issueIdsWithHistory.Contains(i.Id))
                        .SelectMany(i => projectRealm.All<RealmIssueFieldTemplate>()
                            .Where(fft => fft.IssueTemplateId == i.IssueTemplate.Id
                                          && fft.VersionReference == fieldIdentifier.VersionReference)
                            .ToList()
                            .Select(fft => new
                            {
                                Issue = i,
                                IssueFieldTemplate = fft
                            }))
                        .Select(x => new RealmIssueFieldHistory
                        {
                            Id = null,
                            CreatedByUser = null,
                            CreatedDate = DateTimeOffset.MinValue,
                            CreatedByUserId = null,
                            Meta = null,
                            NeedSync = false,
                            SyncedDate = DateTimeOffset.MinValue,
                            Value = null,

                            Issue = x.Issue,
                            IssueId = x.Issue.Id,
                            IssueFieldTemplate = x.IssueFieldTemplate,
                            IssueFieldTemplateId = x.IssueFieldTemplate.Id,
                            IssueTemplate = x.IssueFieldTemplate.IssueTemplate,
                            IssueTemplateId = x.IssueFieldTemplate.IssueTemplateId,
                            IssueFieldVersionReference = x.IssueFieldTemplate.VersionReference
                        });

                    // Synthetic entries are added only for issues without real history, so they
                    // never compete with real entries.
                    issueFieldHistories = issueFieldHistories.Concat(missingValueFieldHistories).ToList();
                }

                // The newest record per issue is chosen. A null ReceivedDate sorts as MaxValue and
                // so ranks above any received record, and CreatedDate breaks ties. For example,
                // records received at 10:00 and not received at all yield the unreceived one.
                var lastVersionOfIssueFieldHistories = issueFieldHistories.GroupBy(
                        h => h.IssueId)
                    .Select(g => g
                        .OrderByDescending(h =>
                        {
                            var receivedDate = h.ReceivedDate;
                            if (receivedDate == null)
                            {
                                return DateTimeOffset.MaxValue;
                            }

                            return receivedDate.Value;
                        }).ThenByDescending(
                            h => h.CreatedDate).FirstOrDefault());

                // The predicate must be a one-parameter lambda returning bool whose parameter type
                // equals FieldValueType. A Func<int,bool> with an int field passes, while a
                // Func<string,bool> with that field throws.
                var predicate = predicateFieldDataCondition.GenericValuePredicateExpression as LambdaExpression;
                if (predicate == null 
                    || predicate.ReturnType != typeof(bool) 
                    || predicate.Parameters.Count != 1 
                    || predicate.Parameters[0].Type != predicateFieldDataCondition.FieldValueType)
                {
                    throw new Exception($"Incorrect predicate expression. It should be a lambda expression Func<TValue,bool>");
                }

                // Compiling a LambdaExpression yields an untyped Delegate, which is why it is
                // called through DynamicInvoke below.
                var valuePredicateCompiledLambda = predicate.Compile();

                var metaDataPredicateCompiledLambda = predicateFieldDataCondition.MetaDataPredicateExpression?.Compile();

                // This filter runs after the latest record is picked. An issue whose newest value
                // is null or empty is dropped even if older records had a value.
                if (!predicateFieldDataCondition.EvaluateForEmptyValue)
                {
                    lastVersionOfIssueFieldHistories = lastVersionOfIssueFieldHistories
                        .Where(h => !string.IsNullOrEmpty(h.Value));
                }

                HashSet<string> issuesWithMatchingFieldValue = new HashSet<string>(
                    lastVersionOfIssueFieldHistories.Where(h =>
                    {
                        object value = null;

                        // Date and time values come from the Meta JSON rather than Value, so a
                        // record without Meta cannot match.
                        if ((predicateFieldDataCondition.FieldValueType == typeof(DateTime)
                             || predicateFieldDataCondition.FieldValueType == typeof(TimeSpan))
                            && string.IsNullOrEmpty(h.Meta))
                        {
                            return false;
                        }

                        if (predicateFieldDataCondition.FieldValueType == typeof(DateTime))
                        {
                            // The "date" key gives the day and the optional "time" key is added as
                            // a time of day. For example, date midnight plus time "14:30" gives
                            // 14:30 on that day.
                            var jsonValue = JObject.Parse(h.Meta);
                            var dateMeta = jsonValue["date"]?.ToString();

                            var timeMeta = jsonValue["time"]?.ToString();

                            var date = DateTime.Parse(dateMeta);

                            if (!string.IsNullOrEmpty(timeMeta))
                            {
                                date = date.Add(TimeSpan.Parse(timeMeta));
                            }

                            value = date;
                        }
                        else if (predicateFieldDataCondition.FieldValueType == typeof(TimeSpan))
                        {
                            var jsonValue = JObject.Parse(h.Meta);
                            var timeMeta = jsonValue["time"]?.ToString();

                            value = TimeSpan.Parse(timeMeta);
                        }
                        else
                        {
                            // Any other type is converted from the Value string. A failure, such
                            // as "abc" for int or a placeholder's null Value for a value type, is
                            // logged and counts as no match. A null Value for string stays null
                            // and reaches the predicate.
                            try
                            {
                                value = Convert.ChangeType(h.Value,
                                    predicateFieldDataCondition.FieldValueType);
                            }
                            catch (Exception e)
                            {
                                _logger.Error(e);
                                return false;
                            }

                        }

                        // The metadata predicate receives the raw Meta string and is evaluated
                        // only when the value predicate has already passed.
                        var satisfied = (bool)valuePredicateCompiledLambda.DynamicInvoke(value);

                        if (satisfied && metaDataPredicateCompiledLambda != null)
                        {
                            satisfied &= metaDataPredicateCompiledLambda.Invoke(h.Meta);
                        }
                        return satisfied;
                    }).Select(h => h?.IssueId).Where(i => i != null).ToList());

                #region Check for matching
                // The first condition seeds the set and later ones intersect it, so an issue must
                // satisfy all conditions. For example, {A,B} followed by {B,C} leaves {B}.
                if (matchingIds == null)
                {
                    matchingIds = new HashSet<string>(issuesWithMatchingFieldValue);
                }
                else
                {
                    matchingIds.RemoveWhere(id => !issuesWithMatchingFieldValue.Contains(id));
                }
                #endregion
            }

            // When conditions were processed, the result may be an empty set but is not null.
            return matchingIds;
        }

        #endregion
    }
}
