/*
 * Builds the sub-query decorator that process searches use to resolve filters aimed at objects
 * linked to a process, such as form status histories, forms, assignees, controllers, scanning
 * records, location and drawing tags, and form field values. The single method registers a series
 * of handlers on the decorator. Most handlers pick the filters of one kind out of the lists they
 * are handed, remove them, evaluate them against the project realm or the projection realm, and
 * return the set of process ids satisfying all of them, or null when none of their kind were
 * present. Two handlers only reject filters built on a type that must not be used directly. Within
 * a handler, the results of successive filters are intersected, and several handlers first reduce
 * history records to the latest one per form or per process, while the history-filter variants
 * test every record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Business.Service.Search;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Projection;
using Data.RealmDatabase.Model.Projection.Status;
using Data.RealmDatabase.Query;
using Data.RealmDatabase.Service.Realm;

using static Common.Extension.LoggerExtensions;

#pragma warning disable IDE0048 // Add parentheses for clarity
namespace Business.Service.Process
{
    internal partial class ProcessSearchService : IProcessSearchService, IRealmSearchService<RealmProcess, IProcess>
    {
        /// <summary>
        /// Takes the open project realm, which is queried directly, and the projection realm
        /// service, whose realm is reached only through ExecuteInRealmThread. Both are captured by
        /// the handler lambdas, so they must still be usable whenever the returned decorator
        /// invokes a handler.
        /// </summary>
        private RealmSubQueryRealmQueryBuilderDecorator<RealmProcess, IProcess> BuildRealmSubQueryRealmQueryBuilderDecorator(Realms.Realm projectRealm, IRealmService projectProjectionRealmService)
        {
            // The two selectors tell the decorator how to read a process id from the IProcess
            // abstraction and from RealmProcess. Every handler below returns sets of such process
            // ids.
            var realmSubQueryRealmQueryBuilderDecorator = new RealmSubQueryRealmQueryBuilderDecorator<RealmProcess, IProcess>(process => process.Id, realmProcess => realmProcess.Id, 200);
            // Each handler receives the same six arguments: plain attribute filters, linked
            // attribute filters, linked history attribute filters, unary and predicate field-data
            // conditions, and the incoming matching entity ids. This one handles linked filters on
            // IFormStatusHistory and tests only the newest history of each process.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                // Matching on LinkedEntityType selects this handler's filters. ToList takes a
                // copy, so the loop below can remove entries from the original list without
                // disturbing its own enumeration.
                var linkedFormStatusHistoryAttributeFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IFormStatusHistory)).ToList();
                if (!linkedFormStatusHistoryAttributeFilters.Any())
                {
                    // Null is returned when no filter of this kind exists. That is distinct from
                    // the empty set returned when such filters exist but no process satisfies
                    // them.
                    return null;
                }

                // Stays null until the first filter has been evaluated. After that, it holds the
                // running intersection of process ids.
                HashSet<string> matchingIds = null;
                foreach (var linkedFormStatusHistoryAttributeFilter in linkedFormStatusHistoryAttributeFilters)
                {
                    // Removing the filter mutates the list the handler was given. Once this
                    // handler has run, that list no longer contains IFormStatusHistory filters.
                    linkedAttributeFilters.Remove(linkedFormStatusHistoryAttributeFilter);
                    //Here is required to build the expression with projection visitor to cover properties like VirtualFormStatus
                    var formStatusHistoryRealmPredicate = GetAbstractionMappingRegistry(projectRealm)[typeof(IFormStatusHistory)].Visit(linkedFormStatusHistoryAttributeFilter.GenericPredicateExpression) as LambdaExpression;
                    // The as cast gives null unless the rewritten lambda is a Func over
                    // RealmFormStatusHistory. The query that follows loads every history into
                    // memory and keeps only those whose process is still in matchingIds. It then
                    // picks one history per process: a null ReceivedDate counts as
                    // DateTimeOffset.MaxValue and so wins, otherwise the latest ReceivedDate wins,
                    // with CreatedDate breaking ties. Only that single history is tested, so a
                    // process whose older history matched but whose newest one does not is
                    // excluded.
                    var formStatusHistoryRealmPredicateCompiledLambda = formStatusHistoryRealmPredicate.Compile() as Func<RealmFormStatusHistory, bool>;
                    //Find the form-status-history matching the form-status-history attribute filter first. Then, the owner process of the matched form-status-history will be found from the form-status-history
                    var matchingProcessIdsOfFormStatusHistory = projectRealm.All<RealmFormStatusHistory>()
                        .ToList()
                        .Where(a => matchingIds is null || matchingIds.Contains(a.Form.ProcessId))
                        .GroupBy(h => h.Form.ProcessId) //Group by the id of the process that owns the form and thus find the latest form-status-history of those forms-
                        .Select(g => g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(h => h.CreatedDate).FirstOrDefault())
                        .ToList()
                        .Where(formStatusHistoryRealmPredicateCompiledLambda) //Filter out the forms whose latest form-status-histories do not match the form-status-history attribute filter
                        .Select(a => a.Form.ProcessId)
                        .Distinct()
                        .ToList();
                    // The first filter seeds the set, and each later filter intersects it. For
                    // example, {p1, p2, p3} from the first filter and {p2, p4} from the second
                    // leave {p2}. Because the query also skips processes already dropped, the set
                    // can only shrink.
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(matchingProcessIdsOfFormStatusHistory);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingProcessIdsOfFormStatusHistory);
                        // RemoveWhere edits the set in place, keeping only ids that the current
                        // filter also produced.
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                // Non-null here, but possibly empty: an empty set means the filters were present
                // and no process satisfied all of them.
                return matchingIds;
            });
            // Same shape as the previous handler, but it reads linkedHistoryAttributeFilters and
            // does not reduce to the latest history. A process matches if any of its form status
            // histories, at any point, satisfies the filter.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                // Only the history list is searched here. An IFormStatusHistory filter in
                // linkedAttributeFilters is left to the previous handler.
                var linkedFormStatusHistoryAttributeFilters = linkedHistoryAttributeFilters.Where(f => f.LinkedEntityType == typeof(IFormStatusHistory)).ToList();
                if (!linkedFormStatusHistoryAttributeFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;
                foreach (var linkedFormStatusHistoryAttributeFilter in linkedFormStatusHistoryAttributeFilters)
                {
                    linkedHistoryAttributeFilters.Remove(linkedFormStatusHistoryAttributeFilter);
                    //Here is required to build the expression with projection visitor to cover properties like VirtualFormStatus
                    var formStatusHistoryRealmPredicate = GetAbstractionMappingRegistry(projectRealm)[typeof(IFormStatusHistory)].Visit(linkedFormStatusHistoryAttributeFilter.GenericPredicateExpression) as LambdaExpression;
                    // The delegate must again be a Func over RealmFormStatusHistory. It is applied
                    // to every loaded history belonging to a process still in matchingIds, and
                    // after Distinct each process with a matching history appears once.
                    var formStatusHistoryRealmPredicateCompiledLambda = formStatusHistoryRealmPredicate.Compile() as Func<RealmFormStatusHistory, bool>;
                    //Find the life-cycle-state-history matching the life-cycle-state-history attribute filter first. Then, the owner process of the matched life-cycle-state-history will be found from life-cycle-state-history
                    //Otherwise, you will receive the error message: Unable to group by field 'Process': grouping by link columns is not currently supported
                    var matchingProcessIdsOfFormStatusHistory = projectRealm.All<RealmFormStatusHistory>()
                        .ToList()
                        .Where(a => matchingIds is null || matchingIds.Contains(a.Form.ProcessId))
                        .ToList()
                        .Where(formStatusHistoryRealmPredicateCompiledLambda)
                        .Select(a => a.Form.ProcessId)
                        .Distinct()
                        .ToList();
                    // With no latest-record step, two filters can be satisfied by different
                    // histories of the same process, and the process still survives the
                    // intersection.
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(matchingProcessIdsOfFormStatusHistory);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingProcessIdsOfFormStatusHistory);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            });
            // Handles linked IFormStatus filters by evaluating them against form status
            // projections in the projection realm rather than the project realm.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                var linkedFormStatusAttributeFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IFormStatus)).ToList();
                if (!linkedFormStatusAttributeFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;
                foreach (var linkedFormStatusAttributeFilter in linkedFormStatusAttributeFilters)
                {
                    linkedAttributeFilters.Remove(linkedFormStatusAttributeFilter);
                    var realmFormStatusAttributePredicateExpression = GetAbstractionMappingRegistry(projectRealm)[typeof(IFormStatus)].Visit(linkedFormStatusAttributeFilter.GenericPredicateExpression) as LambdaExpression;
                    // The rewritten lambda is compiled as a Func over IRealmSearchableFormStatus,
                    // which is what lets it run on the RealmFormStatusProjection records queried
                    // below.
                    var realmFormStatusAttributePredicateCompiledLambda = realmFormStatusAttributePredicateExpression!.Compile() as Func<IRealmSearchableFormStatus, bool>;
                    //The searchable form statuses will be searched first instead of processes in project realm instance. The searchable form statuses will be projected into the projection realm instance.
                    //The purpose is to avoid creating a realm instance with all the realm objects included (which is consuming more memories) 
                    var matchingProcessIdsOfTheLatestSearchableFormStatus = projectProjectionRealmService.ExecuteInRealmThread(projectionRealm =>
                        projectionRealm.All<RealmFormStatusProjection>()
                            .Where(fs => matchingIds == null || matchingIds.Contains(fs.ProcessId))
                            .GroupBy(fs => fs.ProcessId) //Group by the id of the process that owns the form and thus find the latest form status of the processes
                            .Select(g => g.OrderByDescending(fs => fs.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(fs => fs.ModifiedDate).FirstOrDefault())
                            .Where(fs => realmFormStatusAttributePredicateCompiledLambda(fs)) //Filter out the forms whose latest form-status-histories do not match the form-status-history attribute filter
                            .Select(fs => fs.ProcessId)
                            .ToList()
                    );
                    // The query above keeps one projection per process. A null ReceivedDate is
                    // chosen first, otherwise the latest ReceivedDate, and then the latest
                    // ModifiedDate rather than CreatedDate as in the history handlers. ToList
                    // inside the callback hands the ids back as a plain list.
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(matchingProcessIdsOfTheLatestSearchableFormStatus);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingProcessIdsOfTheLatestSearchableFormStatus);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            });
            // Handles linked IForm filters. A process matches when at least one of its forms
            // satisfies the filter; there is no ordering and no latest-form selection.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                var linkedFormAttributeFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IForm)).ToList();
                if (!linkedFormAttributeFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;
                foreach (var linkedFormAttributeFilter in linkedFormAttributeFilters)
                {
                    linkedAttributeFilters.Remove(linkedFormAttributeFilter);
                    //Here is required to build the predicate with projection visitor to cover properties like VirtualAssignee, VirtualLocation
                    var realmFormPredicateExpression = GetAbstractionMappingRegistry(projectRealm)[typeof(IForm)].Visit(linkedFormAttributeFilter.GenericPredicateExpression) as LambdaExpression;
                    // The compiled Func over RealmForm runs in memory against every form loaded
                    // from the project realm.
                    var realmFormPredicate = realmFormPredicateExpression!.Compile() as Func<RealmForm, bool>;
                    //Query for operations is replaced by realm native query
                    var forms = projectRealm.All<RealmForm>().ToList();
                    // Grouping by ProcessId and then Any means one matching form is enough: if
                    // forms f1 and f2 belong to p1 and only f2 matches, p1 is still returned. The
                    // scan is limited by the incoming matchingEntityIds instead of the running
                    // matchingIds, so narrowing between filters happens only in the intersection
                    // below. When matchingEntityIds is null, no limit applies.
                    var matchingProcessIdsOfForms = forms.GroupBy(f => f.ProcessId).Where(group => group.Any(realmFormPredicate!)).Select(group => group.Key).Distinct().Where(processId => matchingEntityIds is null || matchingEntityIds.Contains(processId)).ToList();
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(matchingProcessIdsOfForms);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingProcessIdsOfForms);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            });
            // Rejects linked filters built on IFormAssignee; assignee filters must target
            // IVirtualAssignee<IForm>, which the next two handlers evaluate. It consumes nothing
            // and returns null when no such filter is present.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                if (linkedAttributeFilters.Any(f => f.LinkedEntityType == typeof(IFormAssignee)))
                {
                    // A filter of this type is treated as an error and raises an exception, rather
                    // than being treated as a non-match.
                    throw new Exception("The filter should be built against IVirtualAssignee instead of IFormAssignee");
                }

                return null;
            });
            // Handles IVirtualAssignee<IForm> filters from the linked list by testing the latest
            // assignee record of each form.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                var linkedVirtualAssigneeFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IVirtualAssignee<IForm>)).ToList();
                if (!linkedVirtualAssigneeFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;
                foreach (var linkedVirtualAssigneeFilter in linkedVirtualAssigneeFilters)
                {
                    linkedAttributeFilters.Remove(linkedVirtualAssigneeFilter);
                    //Here is required to build the predicate with projection visitor to cover properties like VirtualAssignee, VirtualLocation
                    var realmFormAssigneePredicateExpression = GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualAssignee<IForm>)].Visit(linkedVirtualAssigneeFilter.GenericPredicateExpression) as LambdaExpression;
                    // The compiled delegate must be a Func over RealmFormAssignee, or the as cast
                    // yields null.
                    var realmFormAssigneePredicate = realmFormAssigneePredicateExpression!.Compile() as Func<RealmFormAssignee, bool>;
                    //Query for operations is replaced by realm native query
                    var formAssignees = projectRealm.All<RealmFormAssignee>().ToList().Where(a => matchingIds is null || matchingIds.Contains(a.Form.ProcessId));
                    // Records are grouped by form, not by process, so each form keeps its own
                    // latest assignee: null ReceivedDate first, then the latest ReceivedDate, then
                    // CreatedDate. A process matches if the latest assignee of any one of its
                    // forms satisfies the filter. For instance, if forms f1 and f2 of p1 have
                    // latest assignees a and b, a filter on b matches p1.
                    var matchingProcessIdsOfFormAssignees = formAssignees.GroupBy(h => h.Form.Id).Select(g => g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(h => h.CreatedDate).FirstOrDefault()).Where(realmFormAssigneePredicate).Select(a => a.Form.ProcessId).Distinct().ToList();
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(matchingProcessIdsOfFormAssignees);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingProcessIdsOfFormAssignees);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            });
            // History counterpart of the previous handler. It reads linkedHistoryAttributeFilters
            // and tests every assignee record, so an assignment that is no longer the latest can
            // still make its process match.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                var linkedVirtualAssigneeFilters = linkedHistoryAttributeFilters.Where(f => f.LinkedEntityType == typeof(IVirtualAssignee<IForm>)).ToList();
                if (!linkedVirtualAssigneeFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;
                foreach (var linkedVirtualAssigneeFilter in linkedVirtualAssigneeFilters)
                {
                    linkedHistoryAttributeFilters.Remove(linkedVirtualAssigneeFilter);
                    //Here is required to build the predicate with projection visitor to cover properties like VirtualAssignee, VirtualLocation
                    var realmFormAssigneePredicateExpression = GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualAssignee<IForm>)].Visit(linkedVirtualAssigneeFilter.GenericPredicateExpression) as LambdaExpression;
                    // The delegate runs over every loaded assignee record whose process is still
                    // in matchingIds, with no latest-record selection, and Distinct collapses
                    // several hits for one process.
                    var realmFormAssigneePredicate = realmFormAssigneePredicateExpression!.Compile() as Func<RealmFormAssignee, bool>;
                    //Query for operations is replaced by realm native query
                    var matchingProcessIdsOfFormAssignees = projectRealm.All<RealmFormAssignee>().ToList().Where(a => matchingIds is null || matchingIds.Contains(a.Form.ProcessId)).Where(realmFormAssigneePredicate).Select(a => a.Form.ProcessId).Distinct().ToList();
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(matchingProcessIdsOfFormAssignees);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingProcessIdsOfFormAssignees);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            });
            // Rejects linked filters built on IProcessController in the same way; controller
            // filters must use IVirtualController<IProcess>.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                if (linkedAttributeFilters.Any(f => f.LinkedEntityType == typeof(IProcessController)))
                {
                    throw new Exception("The filter should be built against IVirtualController instead of IProcessController");
                }

                return null;
            });
            // Handles IVirtualController<IProcess> filters from the linked list against
            // RealmProcessController records.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                var linkedProcessControllerFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IVirtualController<IProcess>)).ToList();
                if (!linkedProcessControllerFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;
                foreach (var linkedProcessControllerFilter in linkedProcessControllerFilters)
                {
                    linkedAttributeFilters.Remove(linkedProcessControllerFilter);
                    //Here is required to build the predicate with projection visitor to cover properties like VirtualController, VirtualLocation
                    var realmProcessControllerPredicateExpression = GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualController<IProcess>)].Visit(linkedProcessControllerFilter.GenericPredicateExpression) as LambdaExpression;
                    // Controller records carry ProcessId directly, so the query that follows
                    // groups per process. Each process keeps only its latest controller record,
                    // chosen by null ReceivedDate first, then the latest ReceivedDate, then
                    // CreatedDate. The process matches only if that record satisfies the delegate.
                    var realmProcessControllerControllerPredicate = realmProcessControllerPredicateExpression!.Compile() as Func<RealmProcessController, bool>;
                    //Query for operations is replaced by realm native query
                    var matchingProcessIdsOfProcessControllers = projectRealm.All<RealmProcessController>().ToList().Where(a => matchingIds is null || matchingIds.Contains(a.ProcessId)).GroupBy(h => h.ProcessId).Select(g => g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(h => h.CreatedDate).FirstOrDefault()).Where(realmProcessControllerControllerPredicate).Select(a => a.ProcessId).Distinct().ToList();
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(matchingProcessIdsOfProcessControllers);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingProcessIdsOfProcessControllers);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            });
            // History counterpart of the previous handler: any controller record attached to a
            // process can make it match.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                var linkedVirtualControllerFilters = linkedHistoryAttributeFilters.Where(f => f.LinkedEntityType == typeof(IVirtualController<IProcess>)).ToList();
                if (!linkedVirtualControllerFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;
                foreach (var linkedVirtualControllerFilter in linkedVirtualControllerFilters)
                {
                    linkedHistoryAttributeFilters.Remove(linkedVirtualControllerFilter);
                    //Here is required to build the predicate with projection visitor to cover properties like VirtualController, VirtualLocation
                    var realmProcessControllerPredicateExpression = GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualController<IProcess>)].Visit(linkedVirtualControllerFilter.GenericPredicateExpression) as LambdaExpression;
                    // No grouping follows: the delegate is tested on each controller record of
                    // processes still in matchingIds.
                    var realmProcessControllerControllerPredicate = realmProcessControllerPredicateExpression!.Compile() as Func<RealmProcessController, bool>;
                    //Query for operations is replaced by realm native query
                    var matchingProcessIdsOfProcessControllers = projectRealm.All<RealmProcessController>().ToList().Where(a => matchingIds is null || matchingIds.Contains(a.ProcessId)).Where(realmProcessControllerControllerPredicate).Select(a => a.ProcessId).Distinct().ToList();
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(matchingProcessIdsOfProcessControllers);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingProcessIdsOfProcessControllers);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            });
            // Handles IVirtualFieldHistoryScanningInfo filters against scanning input projections
            // in the projection realm. Every projection record is tested, not just the latest one.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                var linkedFieldHistoryScanningAttributeFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IVirtualFieldHistoryScanningInfo)).ToList();
                if (!linkedFieldHistoryScanningAttributeFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;
                foreach (var linkedFieldHistoryScanningAttributeFilter in linkedFieldHistoryScanningAttributeFilters)
                {
                    linkedAttributeFilters.Remove(linkedFieldHistoryScanningAttributeFilter);
                    var realmFieldHistoryScanningPredicateExpression = GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualFieldHistoryScanningInfo)].Visit(linkedFieldHistoryScanningAttributeFilter.GenericPredicateExpression) as LambdaExpression;
                    // The rewritten lambda must be a Func over
                    // RealmFormFieldScanningDataInputProjection. It runs inside
                    // ExecuteInRealmThread, and ToList hands back the ids as a plain list.
                    var realmFieldHistoryScanningPredicateCompiledLambda = realmFieldHistoryScanningPredicateExpression!.Compile() as Func<RealmFormFieldScanningDataInputProjection, bool>;
                    var matchingProcessIdsOfFieldScanningInfo = projectProjectionRealmService.ExecuteInRealmThread(projectionRealm =>
                        projectionRealm.All<RealmFormFieldScanningDataInputProjection>()
                            .Where(a => matchingIds == null || matchingIds.Contains(a.ProcessId))
                            .Where(realmFieldHistoryScanningPredicateCompiledLambda)
                            .Select(a => a.ProcessId)
                            .Distinct()
                            .ToList()
                    );
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(matchingProcessIdsOfFieldScanningInfo);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingProcessIdsOfFieldScanningInfo);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            });
            // Handles IVirtualFieldHistoryNFCScanningInfo filters with the same projection query,
            // restricted to records of the NFC scanning type.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                var linkedFieldHistoryNFCScanningAttributeFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IVirtualFieldHistoryNFCScanningInfo)).ToList();
                if (!linkedFieldHistoryNFCScanningAttributeFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;
                foreach (var linkedFieldHistoryScanningAttributeFilter in linkedFieldHistoryNFCScanningAttributeFilters)
                {
                    linkedAttributeFilters.Remove(linkedFieldHistoryScanningAttributeFilter);
                    var realmFieldHistoryNFCScanningPredicateExpression = GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualFieldHistoryNFCScanningInfo)].Visit(linkedFieldHistoryScanningAttributeFilter.GenericPredicateExpression) as LambdaExpression;
                    var realmFieldHistoryScanningPredicateCompiledLambda = realmFieldHistoryNFCScanningPredicateExpression!.Compile() as Func<RealmFormFieldScanningDataInputProjection, bool>;
                    // ScanningType is compared with a string, so ScanningType.NFC is first
                    // converted to its string form by _scanningTypeEnumConverter.
                    var nfcScanningType = _scanningTypeEnumConverter.ToString(ScanningType.NFC);
                    // The NFC condition comes before the matchingIds and predicate checks, so
                    // records of other scanning types never reach the delegate.
                    var matchingProcessIdsOfNFCScanningInfo = projectProjectionRealmService.ExecuteInRealmThread(projectionRealm => projectionRealm
                            .All<RealmFormFieldScanningDataInputProjection>()
                            .Where(a => a.ScanningType == nfcScanningType)
                            .Where(a => matchingIds == null || matchingIds.Contains(a.ProcessId))
                            .Where(realmFieldHistoryScanningPredicateCompiledLambda)
                            .Select(a => a.ProcessId)
                            .Distinct()
                            .ToList()
                    );
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(matchingProcessIdsOfNFCScanningInfo);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingProcessIdsOfNFCScanningInfo);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            });
            // Handles IVirtualLocationTag<IProcess> filters by going from matching tags to their
            // location, and from that location to its processes.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                var linkedVirtualLocationTagAttributeFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IVirtualLocationTag<IProcess>)).ToList();
                if (!linkedVirtualLocationTagAttributeFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;
                foreach (var linkedVirtualLocationTagAttributeFilter in linkedVirtualLocationTagAttributeFilters)
                {
                    linkedAttributeFilters.Remove(linkedVirtualLocationTagAttributeFilter);
                    //Here is required to build the predicate with projection visitor to cover properties like VirtualAssignee, VirtualLocation
                    var realmLocationTagPredicateExpression = GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualLocationTag<IProcess>)].Visit(linkedVirtualLocationTagAttributeFilter.GenericPredicateExpression) as LambdaExpression;
                    // Compiled as a Func over RealmLocationTag, so the Where below runs in memory
                    // over every tag.
                    var realmLocationTagPredicate = realmLocationTagPredicateExpression!.Compile() as Func<RealmLocationTag, bool>;
                    // Each matching tag contributes all processes of its location. A location
                    // reached through several tags yields its process ids once, after Distinct.
                    // This scan ignores matchingIds, so narrowing happens only through the
                    // intersection below.
                    var matchingProcessIdsOfLocationTags = projectRealm.All<RealmLocationTag>().Where(realmLocationTagPredicate).ToList().SelectMany(x => x.Location.Processes).Select(process => process.Id).Distinct().ToList();
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(matchingProcessIdsOfLocationTags);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingProcessIdsOfLocationTags);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            });
            // Same approach as the location tag handler, with drawing tags leading to their
            // drawing's processes.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                var linkedVirtualDrawingTagAttributeFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IVirtualDrawingTag<IProcess>)).ToList();
                if (!linkedVirtualDrawingTagAttributeFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;
                foreach (var linkedVirtualDrawingTagAttributeFilter in linkedVirtualDrawingTagAttributeFilters)
                {
                    linkedAttributeFilters.Remove(linkedVirtualDrawingTagAttributeFilter);
                    //Here is required to build the predicate with projection visitor to cover properties like VirtualAssignee, VirtualLocation
                    var realmDrawingTagPredicateExpression = GetAbstractionMappingRegistry(projectRealm)[typeof(IVirtualDrawingTag<IProcess>)].Visit(linkedVirtualDrawingTagAttributeFilter.GenericPredicateExpression) as LambdaExpression;
                    var realmDrawingTagPredicate = realmDrawingTagPredicateExpression!.Compile() as Func<RealmDrawingTag, bool>;
                    // A process is included if its drawing has any tag satisfying the delegate.
                    // matchingIds is not used in the scan.
                    var matchingProcessIdsOfDrawingTags = projectRealm.All<RealmDrawingTag>().Where(realmDrawingTagPredicate).ToList().SelectMany(x => x.Drawing.Processes).Select(process => process.Id).Distinct().ToList();
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(matchingProcessIdsOfDrawingTags);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingProcessIdsOfDrawingTags);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            });
            // Handles IProcessVirtualStatus filters with the same latest-form-status-per-process
            // query that the IFormStatus handler runs on the projection realm.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                var linkedFormStatusConditionFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IProcessVirtualStatus)).ToList();
                if (!linkedFormStatusConditionFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;
                foreach (var linkedFormStatusConditionFilter in linkedFormStatusConditionFilters)
                {
                    linkedAttributeFilters.Remove(linkedFormStatusConditionFilter);
                    var realmProcessVirtualStatusPredicateExpression = GetAbstractionMappingRegistry(projectRealm)[typeof(IProcessVirtualStatus)].Visit(linkedFormStatusConditionFilter.GenericPredicateExpression) as LambdaExpression;
                    // The status predicate is compiled over IRealmSearchableFormStatus. It is
                    // applied to the single chosen projection of each process: null ReceivedDate
                    // first, then the latest ReceivedDate, then the latest ModifiedDate.
                    var realmProcessVirtualStatusPredicateCompiledLambda = realmProcessVirtualStatusPredicateExpression!.Compile() as Func<IRealmSearchableFormStatus, bool>;
                    //The searchable form statuses will be searched first instead of processes in project realm instance. The searchable form statuses will be projected into the projection realm instance.
                    //The purpose is to avoid creating a realm instance with all the realm objects included (which is consuming more memories) 
                    var matchingFormStatusConditionOfTheLatestSearchableFormStatuses = projectProjectionRealmService.ExecuteInRealmThread(projectionRealm =>
                        projectionRealm.All<RealmFormStatusProjection>()
                            .Where(fs => matchingIds == null || matchingIds.Contains(fs.ProcessId))
                            .GroupBy(fs => fs.ProcessId) //Group by the id of the process that owns the form and thus find the latest form status of the processes
                            .Select(g => g.OrderByDescending(fs => fs.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(fs => fs.ModifiedDate).FirstOrDefault())
                            .Where(fs => realmProcessVirtualStatusPredicateCompiledLambda(fs)) //Filter out the forms whose latest form-status-histories do not match the form-status-history attribute filter
                            .Select(fs => fs.ProcessId)
                            .ToList()
                    );
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(matchingFormStatusConditionOfTheLatestSearchableFormStatuses);
                    }
                    else
                    {
                        var localIds = new HashSet<string>(matchingFormStatusConditionOfTheLatestSearchableFormStatuses);
                        matchingIds.RemoveWhere(id => !localIds.Contains(id));
                    }
                }

                return matchingIds;
            });
            // Handles unary field conditions with NotEmpty. A process matches when some form's
            // latest value for the identified field is neither null nor empty.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                // Only NotEmpty conditions are taken here; Empty conditions stay in the list for
                // the next handler.
                var unaryFieldDataConditionFilterWithHasValue = unaryFieldDataConditionFilters.Where(f => f.UnaryOperator == UnaryOperator.NotEmpty).ToList();
                if (!unaryFieldDataConditionFilterWithHasValue.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;
                foreach (var unaryFieldDataConditionFilter in unaryFieldDataConditionFilterWithHasValue)
                {
                    unaryFieldDataConditionFilters.Remove(unaryFieldDataConditionFilter);
                    // The field is identified by the form template code together with the field
                    // template's VersionReference; a history must match both to be considered.
                    var fieldIdentifier = unaryFieldDataConditionFilter.FieldIdentifier;
                    //Query for operations is replaced by realm native query
                    var fieldHistories = new ExtendedRealmQuery<RealmFormFieldHistory>(projectRealm).Where(h => h.Form.FormTemplate.Code == fieldIdentifier.EntityTemplateCode && h.FormFieldTemplate.VersionReference == fieldIdentifier.VersionReference).ToList()
                        .GroupBy(h => h.FormId).Select(g => g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(h => h.CreatedDate).FirstOrDefault()).ToList();
                    // Each form contributes only its latest history (null ReceivedDate first, then
                    // the latest ReceivedDate, then CreatedDate), and only a non-empty Value
                    // counts. A form whose latest history is empty does not qualify, even if an
                    // older history had a value. Histories whose form has no ProcessId are dropped
                    // by the null check.
                    var processesWithNotEmptyField = new HashSet<string>(fieldHistories.Where(h => !string.IsNullOrEmpty(h.Value)).Select(h => h?.Form.ProcessId).Where(i => i != null).ToList());
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(processesWithNotEmptyField);
                    }
                    else
                    {
                        // The scan above is not narrowed by matchingIds; narrowing happens only
                        // here, against processesWithNotEmptyField.
                        matchingIds.RemoveWhere(id => !processesWithNotEmptyField.Contains(id));
                    }
                }

                return matchingIds;
            });
            // Handles unary conditions with Empty. A process matches when at least one of its
            // forms, built from a template that has the field, lacks a non-empty latest value;
            // this includes forms that never recorded the field.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                var unaryFieldDataConditionFilterWithoutUnaryOperator = unaryFieldDataConditionFilters.Where(f => f.UnaryOperator == UnaryOperator.Empty).ToList();
                if (!unaryFieldDataConditionFilterWithoutUnaryOperator.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;
                foreach (var unaryFieldDataConditionFilter in unaryFieldDataConditionFilterWithoutUnaryOperator)
                {
                    unaryFieldDataConditionFilters.Remove(unaryFieldDataConditionFilter);
                    var fieldIdentifier = unaryFieldDataConditionFilter.FieldIdentifier;
                    //Query for operations is replaced by realm native query
                    var fieldHistories = new ExtendedRealmQuery<RealmFormFieldHistory>(projectRealm).Where(h => h.Form.FormTemplate.Code == fieldIdentifier.EntityTemplateCode && h.FormFieldTemplate.VersionReference == fieldIdentifier.VersionReference).ToList()
                        .GroupBy(h => h.FormId).Select(g => g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(h => h.CreatedDate).FirstOrDefault());
                    // Collects the forms whose latest history for the field has a non-empty Value.
                    // Every other form of a matching template counts as empty.
                    var formsWithNotEmptyField = new HashSet<string>(fieldHistories.Where(h => !string.IsNullOrEmpty(h.Value)).Select(h => h?.FormId).Where(i => i != null).ToList());
                    // Ids of form templates containing the field, found by template code and
                    // VersionReference. Grouping by FormTemplateId only removes duplicates.
                    var formTemplateIds = new HashSet<string>(new ExtendedRealmQuery<RealmFormFieldTemplate>(projectRealm).Where(ft => ft.FormTemplate.Code == fieldIdentifier.EntityTemplateCode && ft.VersionReference == fieldIdentifier.VersionReference).ToList().GroupBy(ft => ft.FormTemplateId).Select(g => g.Key));
                    // Every form is loaded and kept if its template has the field, it is not in
                    // formsWithNotEmptyField, and it has a Process. For example, with forms f1
                    // (latest value x) and f2 (no history) in p1, and f3 (latest value x) in p2,
                    // only p1 is returned, because f2 counts as empty.
                    var processesWithEmptyField = new HashSet<string>(projectRealm.All<RealmForm>().ToList().Where(f => formTemplateIds.Contains(f.FormTemplateId) && !formsWithNotEmptyField.Contains(f.Id) && f.Process != null).Select(f => f.Process.Id));
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(processesWithEmptyField);
                    }
                    else
                    {
                        matchingIds.RemoveWhere(id => !processesWithEmptyField.Contains(id));
                    }
                }

                return matchingIds;
            });
            // Handles predicate field-data conditions. Each one holds a predicate over the typed
            // field value and, optionally, a predicate over the raw metadata.
            realmSubQueryRealmQueryBuilderDecorator.RegisterSubQueryHandler((attributeFilters, linkedAttributeFilters, linkedHistoryAttributeFilters, unaryFieldDataConditionFilters, predicateFieldDataConditionFilters, matchingEntityIds) =>
            {
                // No type filter is applied: every predicate condition belongs to this handler.
                if (!predicateFieldDataConditionFilters.Any())
                {
                    return null;
                }

                HashSet<string> matchingIds = null;
                // ToList copies the list first, because the loop removes each condition from
                // predicateFieldDataConditionFilters while it iterates.
                foreach (var predicateFieldDataCondition in predicateFieldDataConditionFilters.ToList())
                {
                    predicateFieldDataConditionFilters.Remove(predicateFieldDataCondition);
                    var fieldIdentifier = predicateFieldDataCondition.FieldIdentifier;
                    //Query for operations is replaced by realm native query
                    var fieldHistoryQuery = new ExtendedRealmQuery<RealmFormFieldHistory>(projectRealm).Where(h => h.Form.FormTemplate.Code == fieldIdentifier.EntityTemplateCode && h.FormFieldTemplate.VersionReference == fieldIdentifier.VersionReference);

                    // All histories of the identified field, across every form, are loaded before
                    // grouping.
                    var fieldHistories = fieldHistoryQuery.ToList();
                    // When EvaluateForEmptyValue is set, forms with no history for the field must
                    // still be tested. A placeholder history with a null Value is therefore built
                    // for every form of the template and each field template with the
                    // VersionReference. Forms that do have real histories also get one, but it
                    // loses the latest-record selection below.
                    if (predicateFieldDataCondition.EvaluateForEmptyValue)
                    {
                        // The placeholders use DateTimeOffset.MinValue for ReceivedDate and
                        // CreatedDate. In the ordering below, any real history of the same form
                        // with a null or later ReceivedDate is chosen over them.
                        var fieldHistoriesOfEmptyValue = new ExtendedRealmQuery<RealmForm>(projectRealm)
                            .Where(f => f.FormTemplate.Code == fieldIdentifier.EntityTemplateCode)
                            .ToList()
                            .SelectMany(f => f.FormTemplate.FormFieldTemplates.Where(fft => fft.VersionReference == fieldIdentifier.VersionReference).ToList().Select(fft => new { Form = f, FormFieldTemplate = fft }))
                            .Select(x => new RealmFormFieldHistory
                            {
                                Id = null,
                                CreatedByUser = null,
                                CreatedDate = DateTimeOffset.MinValue,
                                CreatedByUserId = null,
                                Form = x.Form,
                                FormId = x.Form.Id,
                                FormFieldTemplate = x.FormFieldTemplate,
                                FormFieldTemplateId = x.FormFieldTemplate.Id,
                                Meta = null,
                                NeedSync = false,
                                ReceivedDate = DateTimeOffset.MinValue,
                                SyncedDate = DateTimeOffset.MinValue,
                                Value = null,
                                VersionReference = x.FormFieldTemplate.VersionReference
                            }).ToList();
                        // After concatenation, a form may have both real histories and a
                        // placeholder; the grouping below reduces them to one.
                        fieldHistories = fieldHistories.Concat(fieldHistoriesOfEmptyValue).ToList();
                    }

                    // Picks one history per form: null ReceivedDate first, then the latest
                    // ReceivedDate, then the latest CreatedDate. The sequence is deferred and only
                    // runs when the HashSet below enumerates it, after any Where added for the
                    // non-empty case.
                    var finalFieldHistories = fieldHistories.GroupBy(h => h.FormId).Select(g => g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(h => h.CreatedDate).FirstOrDefault());
                    var valuePredicateExpression = predicateFieldDataCondition.GenericValuePredicateExpression as LambdaExpression;
                    // The value predicate must be a single-parameter lambda whose parameter type
                    // equals FieldValueType and whose return type is bool. Anything else,
                    // including a null expression, throws before any history is tested.
                    if (valuePredicateExpression is null || valuePredicateExpression.ReturnType != typeof(bool) || valuePredicateExpression.Parameters.Count != 1 || valuePredicateExpression.Parameters[0].Type != predicateFieldDataCondition.FieldValueType)
                    {
                        throw new Exception("Incorrect predicate expression. It should be a lambda expression Func<TValue,bool>");
                    }

                    // Compile yields a Delegate with no static signature here, so it is invoked
                    // later through DynamicInvoke with the boxed typed value.
                    var valuePredicateCompiledLambda = valuePredicateExpression.Compile();
                    // The metadata predicate is optional; when it is absent, only the value
                    // predicate decides.
                    var metaDataPredicateCompiledLambda = predicateFieldDataCondition.MetaDataPredicateExpression?.Compile();
                    // Without EvaluateForEmptyValue, forms whose latest value is null or empty are
                    // excluded before the predicate runs, so an empty field never matches.
                    if (!predicateFieldDataCondition.EvaluateForEmptyValue)
                    {
                        finalFieldHistories = finalFieldHistories.Where(h => !string.IsNullOrEmpty(h.Value));
                    }

                    // Each chosen history is converted to FieldValueType and tested. The processes
                    // of passing histories are collected, skipping forms without a ProcessId.
                    var processesWithMatchingFieldValue = new HashSet<string>(finalFieldHistories
                        .Where(h =>
                        {
                            object typedFieldValue = null;
                            // DateTime and TimeSpan values are read from the Meta JSON rather than
                            // from Value. A history without Meta, including every placeholder,
                            // cannot be tested and is rejected.
                            if ((predicateFieldDataCondition.FieldValueType == typeof(DateTime) || predicateFieldDataCondition.FieldValueType == typeof(TimeSpan)) && h.Meta is null)
                            {
                                return false;
                            }

                            // The date part comes from the date key. If a non-empty time key is
                            // present, it is parsed as a TimeSpan and added; for instance, a time
                            // of 08:30 turns midnight of the parsed date into 08:30 of that day.
                            if (predicateFieldDataCondition.FieldValueType == typeof(DateTime))
                            {
                                var metaData = JObject.Parse(h.Meta);
                                var dateString = metaData["date"]?.ToString();
                                var timeString = metaData["time"]?.ToString();
                                var dateTime = DateTime.Parse(dateString!);
                                if (!string.IsNullOrEmpty(timeString))
                                {
                                    dateTime = dateTime.Add(TimeSpan.Parse(timeString));
                                }

                                typedFieldValue = dateTime;
                            }
                            else if (predicateFieldDataCondition.FieldValueType == typeof(TimeSpan))
                            {
                                // TimeSpan fields use only the time key of the metadata.
                                var metaData = JObject.Parse(h.Meta);
                                typedFieldValue = TimeSpan.Parse(metaData["time"]?.ToString()!);
                            }
                            else
                            {
                                // Other types are converted from the stored string Value with
                                // Convert.ChangeType. A value that cannot be converted, such as
                                // abc for int, is logged and the history is rejected, without
                                // stopping the search. A null Value converts to null for reference
                                // types, while for value types ChangeType throws and the history
                                // is rejected the same way.
                                try
                                {
                                    typedFieldValue = Convert.ChangeType(h.Value, predicateFieldDataCondition.FieldValueType);
                                }
                                catch (Exception ex)
                                {
                                    _logger.Error(ex);
                                    return false;
                                }
                            }

                            // The parameter type was checked against FieldValueType and the return
                            // type against bool above, so the boxed result of DynamicInvoke can be
                            // cast to bool.
                            var matched = (bool) valuePredicateCompiledLambda.DynamicInvoke(typedFieldValue);
                            // The metadata predicate is consulted only after the value predicate
                            // has passed. It receives the raw Meta string.
                            if (matched && metaDataPredicateCompiledLambda != null)
                            {
                                matched = matched && metaDataPredicateCompiledLambda(h.Meta);
                            }

                            return matched;
                        })
                        .Select(h => h?.Form.ProcessId).Where(i => i != null));
                    // Same intersection as in the other handlers. The scan was not narrowed, so
                    // each predicate condition is evaluated over all forms of its field.
                    if (matchingIds is null)
                    {
                        matchingIds = new HashSet<string>(processesWithMatchingFieldValue);
                    }
                    else
                    {
                        matchingIds.RemoveWhere(id => !processesWithMatchingFieldValue.Contains(id));
                    }
                }

                return matchingIds;
            });
            // Returned with all handlers registered. Nothing has been queried yet; each handler
            // runs only when the decorator invokes it.
            return realmSubQueryRealmQueryBuilderDecorator;
        }
    }
}
