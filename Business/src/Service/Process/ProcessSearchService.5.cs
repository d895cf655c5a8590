/*
 * Narrows a process search by three kinds of condition: a linked virtual-status predicate, a
 * "field not empty" check and a "field empty" check. Each method picks its own filters out of the
 * caller's lists, removes them from those lists, and computes one set of process ids per filter. A
 * process stays in the result only if it matches every filter, because the sets are intersected.
 * When no filter of the method's kind is present, the method returns null and leaves the lists
 * unchanged. All the matching runs in memory after materialising the Realm results.
 */
using Business.Contract.Model.Form;
using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Business.Service.Search;
using Data.RealmDatabase.Model;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Query;
using Data.RealmDatabase.Service.Realm;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Business.Service.Process
{
    internal partial class ProcessSearchService : IProcessSearchService, IRealmSearchService<RealmProcess, IProcess>
    {               
        /// <summary>
        /// Handles linked filters whose entity type is IProcessVirtualStatus by rewriting each
        /// predicate through the abstraction mapping registry so it can be applied to Realm status
        /// records.
        /// </summary>
        private HashSet<string> GetSearchByLinkedFormStatus(IList<IAttributeFilter<IProcess>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
        {
            var formLinkedFormFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IProcessVirtualStatus)).ToList();
            if (!formLinkedFormFilters.Any()) return default;
            HashSet<string> resultProcessIds = null!;
            foreach (var filter in formLinkedFormFilters)
            {
                // Removing the filter while iterating the separate copy made by ToList is allowed,
                // and it keeps later search steps from applying the same filter again.
                linkedAttributeFilters.Remove(filter);
                var mappingExpressions = GetAbstractionMappingRegistry(projectRealm);
                // The visitor maps the abstract interface predicate onto Realm-side types, and the
                // compiled delegate is then called per status record.
                var mappedPredicate = mappingExpressions[typeof(IProcessVirtualStatus)].Visit(filter.GenericPredicateExpression) as LambdaExpression;
                var realmAttributeExpression = mappedPredicate!.Compile() as Func<IRealmSearchableFormStatus, bool>;
                var processIds = projectProjectionRealmService.ExecuteInRealmThread(realm =>
                {
                    // Only Completed or Skipped history entries count. For each step instance, the
                    // entry with the latest EndDate is kept, so an older Completed entry is
                    // replaced by a newer Skipped one.
                    var statusIds = realm.All<RealmProcessVirtualHistoricalStatus>("StepStatus IN {\"Completed\",\"Skipped\"}").AsEnumerable().GroupBy(l => l.StepInstanceId).Select(g => g.OrderByDescending(x => x.EndDate).First()).ToList();
                    // A process matches when one of those latest statuses has the same Id as the
                    // process and also satisfies the mapped predicate.
                    return realm.All<RealmProcess>().AsEnumerable().Where(p => statusIds.Exists(s => s.Id == p.Id && realmAttributeExpression(s))).Select(p => p.Id).ToList();
                });
                // The null seed marks that no filter has run yet. The first filter's ids start the
                // set, and each later filter intersects with it.
                if (resultProcessIds == null)
                    resultProcessIds = new(processIds);
                else
                {
                    var localProcessIds = new HashSet<string>(processIds);
                    resultProcessIds.RemoveWhere(id => !localProcessIds.Contains(id));
                }
            }
            return resultProcessIds;
        }

        /// <summary>
        /// Returns the ids of processes owning at least one form whose most recent value for the
        /// identified field is non-empty. The field is identified by form template code and field
        /// template version reference.
        /// </summary>
        private HashSet<string> GetSearchByNonEmptyUnaryFieldCondition(IList<IAttributeFilter<IProcess>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
        {
            var nonEmptyUnaryFieldFilters = unaryFieldDataConditionFilters.Where(f => f.UnaryOperator == UnaryOperator.NotEmpty).ToList();
            if (!nonEmptyUnaryFieldFilters.Any()) return default!;
            HashSet<string> processesWithNotEmptyField = default!;
            foreach(var unaryFieldFilter in nonEmptyUnaryFieldFilters)
            {
                unaryFieldDataConditionFilters.Remove(unaryFieldFilter);
                var fieldId = unaryFieldFilter.FieldIdentifier;
                // Picks the latest history record per form. A null ReceivedDate is ordered as
                // DateTimeOffset.MaxValue, so a record that has not been received outranks every
                // received one. For example, a record received with "a" loses to a later
                // unreceived "", and that form then counts as empty.
                var fieldTemplatesMatchingValue = new ExtendedRealmQuery<RealmFormFieldHistory>(projectRealm).Where(h => h.Form.FormTemplate.Code == fieldId.EntityTemplateCode && h.FormFieldTemplate.VersionReference == fieldId.VersionReference).ToList()
                    .GroupBy(h => h.FormId).Select(g => g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(h => h.CreatedDate).FirstOrDefault()).ToList();
                // Forms without a ProcessId are dropped, so a filled field on a form with no
                // process matches nothing.
                var processIdsWithNotEmptyField = new HashSet<string>(fieldTemplatesMatchingValue.Where(h => !string.IsNullOrEmpty(h!.Value)).Select(h => h?.Form.ProcessId).Where(i => i != null).ToList());
                if (processesWithNotEmptyField is null)
                    processesWithNotEmptyField = new HashSet<string>(processIdsWithNotEmptyField);
                else
                {
                    processesWithNotEmptyField.RemoveWhere(id => !processIdsWithNotEmptyField.Contains(id));
                }
            }
            return processesWithNotEmptyField;
        }

        /// <summary>
        /// Handles Empty filters by taking the opposite view: it starts from all forms of templates
        /// that define the field and subtracts the forms whose latest value is non-empty.
        /// </summary>
        private HashSet<string> GetSearchByEmptyUnaryFieldCondition(IList<IAttributeFilter<IProcess>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
        {
            var nonEmptyUnaryFieldFilters = unaryFieldDataConditionFilters.Where(f => f.UnaryOperator == UnaryOperator.Empty).ToList();
            if (!nonEmptyUnaryFieldFilters.Any()) return default!;
            HashSet<string>? processesWhereEmpty = default!;
            foreach(var unaryFieldFilter in nonEmptyUnaryFieldFilters)
            {
                unaryFieldDataConditionFilters.Remove(unaryFieldFilter);
                var fieldId = unaryFieldFilter.FieldIdentifier;
                // Uses the same latest-record choice as the NotEmpty search, but collects form ids
                // instead of process ids.
                var nonEmptyValueFormIds = new HashSet<string>(new ExtendedRealmQuery<RealmFormFieldHistory>(projectRealm).Where(h => h.Form.FormTemplate.Code == fieldId.EntityTemplateCode && h.FormFieldTemplate.VersionReference == fieldId.VersionReference).ToList()
                    .GroupBy(h => h.FormId).Select(g => g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(h => h.CreatedDate).FirstOrDefault())
                  .Where(h => !string.IsNullOrEmpty(h!.Value)).Select(h => h?.FormId).Where(i => i != null).ToList());
                // This collects the ids of form templates that contain the field. A form of such a
                // template counts as empty even when it has no history for the field at all.
                var emptyFieldFormTemplateIds = new HashSet<string>(new ExtendedRealmQuery<RealmFormFieldTemplate>(projectRealm)
                    .Where(ft => ft.FormTemplate.Code == fieldId.EntityTemplateCode && ft.VersionReference == fieldId.VersionReference).ToList().GroupBy(ft => ft.FormTemplateId).Select(g => g.Key));
                // Loads every form into memory and keeps those linked to a process, so forms
                // without a process never contribute.
                var processesIdsWhereFieldEmpty = new HashSet<string>(projectRealm.All<RealmForm>().ToList().Where(
                    f => emptyFieldFormTemplateIds.Contains(f.FormTemplateId) && !nonEmptyValueFormIds.Contains(f.Id) && f.Process != null).Select(f => f.Process.Id));
                if (processesWhereEmpty == null)
                    processesWhereEmpty = new HashSet<string>(processesIdsWhereFieldEmpty);
                else
                {
                    // The intersection means a process must have an empty form for every Empty
                    // filter given.
                    processesWhereEmpty.RemoveWhere(id => !processesIdsWhereFieldEmpty.Contains(id));
                }
            }
            return processesWhereEmpty;
        }
    }
}
