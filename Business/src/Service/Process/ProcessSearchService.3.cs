/*
 * Narrows a process search by filters on entities linked to a process, with one method for each
 * linked type: form status histories, form statuses, forms and form assignees. Each method picks
 * its filters out of the caller's list, removes them from that list, and returns null when there
 * are none of its kind. Each filter's generic predicate is rewritten by the realm abstraction
 * mapping registry into a predicate on the realm type, then compiled and run in memory. Results of
 * successive filters are intersected into one set of process ids.
 */
#region Using Directives

using Business.Contract.Service.Search;
using Business.Contract.Service.Process;
using Business.Contract.Model.Process;
using Common;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Service.Realm;
using Newtonsoft.Json.Linq;
using Realms;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Query;
using Data.RealmDatabase.Model.Form;
using Business.Service.Search;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Form;
using DynamicData;

#endregion

namespace Business.Service.Process
{
#pragma warning disable 1591
	internal partial class ProcessSearchService : IProcessSearchService, IRealmSearchService<RealmProcess, IProcess>
	{
		#region Methods

		/// <summary>
		/// A process matches a history filter when any one of its form status history entries
		/// satisfies it. The method below tests only the newest entry for each process.
		/// </summary>
		HashSet<string> GetMatchingClassificationEntityIdsForNonVirtualEntity(IList<IAttributeFilter<IProcess>> attributeFilters,
			IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters,
			IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters,
			HashSet<string> matchingEntityIds, Realm realm)
		{
			var matchingLinkedStatusFormStatusHistories = linkedHistoryAttributeFilters.
				Where(f => f.LinkedEntityType == typeof(IFormStatusHistory)).ToList();

			if (!matchingLinkedStatusFormStatusHistories.Any())
			{
				// Null means no filter of this kind was present. That differs from an empty set,
				// which means filters were applied and no process matched.
				return null;
			}

			HashSet<string> matchingIds = null;

			foreach (var linkedAttributeFilter in matchingLinkedStatusFormStatusHistories)
			{
				// Removing from the caller's list is allowed here because the loop iterates the
				// separate copy made above. Afterwards the caller's list holds only the filters
				// not handled here.
				linkedHistoryAttributeFilters.Remove(linkedAttributeFilter);

				var realmPredicate = this.GetAbstractionMappingRegistry(realm)[typeof(IFormStatusHistory)]
						.Visit(linkedAttributeFilter.GenericPredicateExpression) as LambdaExpression;

				var linkedHistory = realmPredicate.Compile() as Func<RealmFormStatusHistory, bool>;

				// Entries are loaded with ToList so the compiled delegate runs in memory. From the
				// second filter on, only entries of processes already matched are kept.
				var idList = realm.All<RealmFormStatusHistory>().ToList().Where(a => matchingIds == null ||
					matchingIds.Contains(a.Form.ProcessId))
						.ToList().
						Where(linkedHistory).
						Select(a => a.Form.ProcessId).Distinct().ToList();

				// The first filter seeds the set and each later filter intersects it. For example,
				// {P1,P2,P3} followed by {P2,P3,P4} leaves {P2,P3}.
				if (matchingIds == null)
				{
					matchingIds = new HashSet<string>(idList);
				}
				else
				{
					var localIds = new HashSet<string>(idList);

					matchingIds.RemoveWhere(id => !localIds.Contains(id));
				}
			}

			return matchingIds;
		}
		HashSet<string> GetMatchingLinkedAttributeEntityIdsForNonVirtualEntity(IList<IAttributeFilter<IProcess>> attributeFilters,
			IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters,
			IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters,
			HashSet<string> matchingEntityIds, Realm realm)
		{
			var matchingLinkedStatusHistoryAttributeFilters = linkedAttributeFilters.
				Where(f => f.LinkedEntityType == typeof(IFormStatusHistory)).ToList();

			if (!matchingLinkedStatusHistoryAttributeFilters.Any())
			{
				return null;
			}

			HashSet<string> matchingIds = null;

			foreach (var linkedAttributeFilter in matchingLinkedStatusHistoryAttributeFilters)
			{
				linkedAttributeFilters.Remove(linkedAttributeFilter);

				var realmPredicate = this.GetAbstractionMappingRegistry(realm)[typeof(IFormStatusHistory)]
						.Visit(linkedAttributeFilter.GenericPredicateExpression) as LambdaExpression;

				var linkedStatusData = realmPredicate.Compile() as Func<RealmFormStatusHistory, bool>;

				// Keeps only the newest entry for each process. An entry with no ReceivedDate
				// sorts as MaxValue and so wins, and ties go to the later CreatedDate. For
				// example, if a process has one entry received at 10:00 and one not yet received,
				// the predicate runs only on the unreceived one.
				var idList = realm.All<RealmFormStatusHistory>().ToList().Where(a => matchingIds == null ||
					matchingIds.Contains(a.Form.ProcessId))
						.GroupBy(a => a.Form.ProcessId)
						.Select(g =>
							g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue).
								ThenByDescending(h => h.CreatedDate).
								FirstOrDefault()).
						ToList().
						Where(linkedStatusData).
						Select(a => a.Form.ProcessId).Distinct().ToList();

				if (matchingIds == null)
				{
					matchingIds = new HashSet<string>(idList);
				}
				else
				{
					var localIds = new HashSet<string>(idList);

					matchingIds.RemoveWhere(id => !localIds.Contains(id));
				}
			}

			return matchingIds;
		}
		HashSet<string> GetMatchingLinkedStatusEntityIdsForNonVirtualEntity(IList<IAttributeFilter<IProcess>> attributeFilters,
			IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters,
			IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters,
			HashSet<string> matchingEntityIds, Realm realm, IRealmService projectProjectionRealmService)
		{
			var matchingLinkedStatusFormStatusAttributeFilters = linkedAttributeFilters.
				Where(f => f.LinkedEntityType == typeof(IFormStatus)).ToList();

			if (!matchingLinkedStatusFormStatusAttributeFilters.Any())
			{
				return null;
			}

			HashSet<string> matchingIds = null;

			foreach (var linkedAttributeFilter in matchingLinkedStatusFormStatusAttributeFilters)
			{
				linkedAttributeFilters.Remove(linkedAttributeFilter);

				var realmPredicate = this.GetAbstractionMappingRegistry(realm)[typeof(IFormStatus)]
						.Visit(linkedAttributeFilter.GenericPredicateExpression) as LambdaExpression;

				var realmPredicateCompiled = realmPredicate.Compile() as Func<IRealmSearchableFormStatus, bool>;

				// Realm instances are bound to their thread, so the projection realm is queried
				// inside ExecuteInRealmThread and only plain id strings are returned from it.
				var idList = projectProjectionRealmService.ExecuteInRealmThread(threadRealm =>
				{
					var linkedStatusData = RealmSearchableFormStatus.GetSearchEntityList(threadRealm).ToList().
						Where(a => matchingIds == null ||
						matchingIds.Contains(a.Form.ProcessId)).ToConcurrentList();

					// Entries whose EntityType is RealmFormStatus get IsStatus set before the
					// predicate runs, so a predicate reading IsStatus sees true for them.
					linkedStatusData.Where(a =>
						a.EntityType.Equals(typeof(RealmFormStatus))).ToList().ForEach(n => n.IsStatus = true);

					return linkedStatusData.Where(realmPredicateCompiled).
						Select(a => a.Form.ProcessId).Distinct().ToList();
				});

				if (matchingIds == null)
				{
					matchingIds = new HashSet<string>(idList);
				}
				else
				{
					var localIds = new HashSet<string>(idList);

					matchingIds.RemoveWhere(id => !localIds.Contains(id));
				}
			}

			return matchingIds;
		}
		/// <summary>
		/// A process matches when any of its forms satisfies the filter. Here the candidates are
		/// limited by matchingEntityIds, not by the ids matched by earlier filters in this loop.
		/// </summary>
		HashSet<string> GetMatchingLinkedAttributeEntityIdsForVirtualEntity(IList<IAttributeFilter<IProcess>> attributeFilters,
			IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters,
			IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters,
			HashSet<string> matchingEntityIds, Realm realm)
		{
			var matchingLinkedAttributeFilters = linkedAttributeFilters.Where(f => f.LinkedEntityType == typeof(IForm)).ToList();

			if (!matchingLinkedAttributeFilters.Any())
			{
				return null;
			}

			HashSet<string> matchingIds = null;

			foreach (var linkedAttributeFilter in matchingLinkedAttributeFilters)
			{
				linkedAttributeFilters.Remove(linkedAttributeFilter);

				var realmPredicate = this.GetAbstractionMappingRegistry(realm)[typeof(IForm)]
						.Visit(linkedAttributeFilter.GenericPredicateExpression) as LambdaExpression;

				var linkedAttribute = realmPredicate.Compile() as Func<RealmForm, bool>;

				// Grouping by ProcessId and testing with Any means one matching form is enough. A
				// null matchingEntityIds leaves every process eligible.
				var idList = realm.All<RealmForm>().ToList()
						.GroupBy(f => f.ProcessId)
						.Where(group => group.Any(linkedAttribute))
						.Select(group => group.Key)
						.Where(processId => matchingEntityIds == null || matchingEntityIds.Contains(processId))
						.Distinct()
						.ToList();

				if (matchingIds == null)
				{
					matchingIds = new HashSet<string>(idList);
				}
				else
				{
					var localIds = new HashSet<string>(idList);

					matchingIds.RemoveWhere(id => !localIds.Contains(id));
				}
			}

			return matchingIds;
		}
		/// <summary>
		/// A process passes an assignee filter when the newest assignee record of at least one of
		/// its forms satisfies it. Successive filters are then intersected as in the other methods.
		/// </summary>
		HashSet<string> GetMatchingLinkedAssigneeEntityIdsForVirtualEntity(IList<IAttributeFilter<IProcess>> attributeFilters,
			IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters,
			IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters,
			HashSet<string> matchingEntityIds, Realm realm)
		{
			var matchingLinkedAssigneeFilters = linkedAttributeFilters.
				Where(f => f.LinkedEntityType == typeof(IVirtualAssignee<IForm>)).ToList();

			if (!matchingLinkedAssigneeFilters.Any())
			{
				return null;
			}

			HashSet<string> matchingIds = null;

			foreach (var linkedAttributeFilter in matchingLinkedAssigneeFilters)
			{
				linkedAttributeFilters.Remove(linkedAttributeFilter);

				var realmPredicate = this.GetAbstractionMappingRegistry(realm)[typeof(IVirtualAssignee<IForm>)]
						.Visit(linkedAttributeFilter.GenericPredicateExpression) as LambdaExpression;

				var linkedAssignee = realmPredicate.Compile() as Func<RealmFormAssignee, bool>;

				// Records are grouped by Form.Id rather than ProcessId, so the newest record
				// (missing ReceivedDate first, then later CreatedDate) is chosen per form. A
				// process with several forms therefore has several candidates.
				var idList = realm.All<RealmFormAssignee>().ToList().Where(a => matchingIds == null ||
					matchingIds.Contains(a.Form.ProcessId))
						.GroupBy(a => a.Form.Id)
						.Select(g =>
							g.OrderByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue).
								ThenByDescending(h => h.CreatedDate).
								FirstOrDefault()).
						ToList().
						Where(linkedAssignee).
						Select(a => a.Form.ProcessId).Distinct().ToList();

				if (matchingIds == null)
				{
					matchingIds = new HashSet<string>(idList);
				}
				else
				{
					var localIds = new HashSet<string>(idList);

					matchingIds.RemoveWhere(id => !localIds.Contains(id));
				}
			}

			return matchingIds;
		}

		#endregion
	}
#pragma warning restore 1591
}
