/*
 * Rebuilds the status projections for one project: it reads every issue, form and process from the
 * project realm, turns each evaluated status into a detached projection object, and then replaces
 * the stored issue, form and process status projections in the projection realm. The three lists
 * are filled inside the first realm callback and read in the second, so the first await must
 * finish before the write starts. Forms are evaluated before processes because the process
 * evaluator takes the form-to-status dictionary built in the form step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Service.ItemStatus;
using Business.Service.Projection;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Projection.Status;
using Realms;

namespace Business.Implementation.Service.Projection.ProjectionBuilder
{
	[SuppressMessage("ReSharper", "InconsistentlySynchronizedField")]
	internal class ItemStatusProjectionBuilder : IProjectionBuilder
	{
		private readonly ILogger _logger;
		private readonly IProjectContextProvider _projectContextProvider;
		private readonly IRealmIssueStatusEvaluator _realmIssueStatusEvaluator;
		private readonly IRealmFormStatusEvaluator _realmFormStatusEvaluator;
		private readonly IRealmProcessStatusEvaluator _realmProcessStatusEvaluator;

		public ItemStatusProjectionBuilder(ILogger logger, IProjectContextProvider projectContextProvider, IRealmIssueStatusEvaluator realmIssueStatusEvaluator, IRealmFormStatusEvaluator realmFormStatusEvaluator, IRealmProcessStatusEvaluator realmProcessStatusEvaluator)
		{
			logger.AssertNotNull(nameof(logger));
			projectContextProvider.AssertNotNull(nameof(projectContextProvider));
			realmIssueStatusEvaluator.AssertNotNull(nameof(realmIssueStatusEvaluator));
			realmFormStatusEvaluator.AssertNotNull(nameof(realmFormStatusEvaluator));
			realmProcessStatusEvaluator.AssertNotNull(nameof(realmProcessStatusEvaluator));
			
			_logger = logger;
			_projectContextProvider = projectContextProvider;
			_realmIssueStatusEvaluator = realmIssueStatusEvaluator;
			_realmFormStatusEvaluator = realmFormStatusEvaluator;
			_realmProcessStatusEvaluator = realmProcessStatusEvaluator;
		}

		public async Task RegenerateProjectProjectionAsync(IUser user, IProject project)
		{
			// Plain lists hold new, unmanaged projection objects, so they can be filled on one
			// realm thread and added to a different realm afterwards.
			var formStatusProjections = new List<RealmFormStatusProjection>();
			var processStatusProjections = new List<RealmProcessStatusProjection>();
			var issueStatusProjections = new List<RealmIssueStatusProjection>();
			var projectContext = _projectContextProvider.GetProjectContext(user, project);

			await projectContext.ProjectRealmService.ExecuteInRealmThreadAsync((Realm realm) =>
			{
				using (_logger.Time("Issue status: Build scanning projection"))
				{
					// ToList loads all issues before evaluation, and issues whose evaluator
					// returns null get no projection row; the status fields are copied into the
					// new projection as values, so the row holds no reference to objects of the
					// project realm.
					issueStatusProjections.AddRange(realm.All<global::Data.RealmDatabase.Model.Issue.RealmIssue>().ToList().Select(r => _realmIssueStatusEvaluator.EvaluateStatus(r)).Where(h => h != null).Select(h => {
						var s = h.IssueStatus;
						return new RealmIssueStatusProjection {
							IssueId = h.IssueId,
							IssueStatusHistoryId = h.Id,
							Id = s.Id,
							IsDraft = s.IsDraft,
							IsInitial = s.IsInitial,
							IsPassed = s.IsPassed,
							IsTerminal = s.IsTerminal,
							Title = s.Title
						};
					}));
				}
				
				IDictionary<string, global::Data.RealmDatabase.Model.Form.FormStatus.RealmFormStatusHistory> formStatusHistoriesDic;
				
				using (_logger.Time("Form status: Build scanning projection"))
				{
					// The dictionary keeps every form, including those whose status is null, keyed
					// by form Id; ToDictionary throws if two forms share an Id.
					formStatusHistoriesDic = realm.All<global::Data.RealmDatabase.Model.Form.RealmForm>().ToList()
						.Select(form => new {Form = form, Status = _realmFormStatusEvaluator.EvaluateStatus(form)})
						.ToDictionary(x => x.Form.Id, x => x.Status);

					formStatusProjections.AddRange(formStatusHistoriesDic.Where(kvp => kvp.Value != null).Select(kvp =>
					{
						var r = kvp.Value;
						var s = r.FormStatus;
						return new RealmFormStatusProjection
						{
							FormId = r.FormId,
							FormStatusHistoryId = r.Id,
							ProcessId = r.Form.ProcessId,
							Id = s.Id,
							IsDraft = s.IsDraft,
							IsInitial = s.IsInitial,
							IsPassed = s.IsPassed,
							IsTerminal = s.IsTerminal,
							Title = s.Title
						};
					}));
				}
				
				using (_logger.Time("Process status: Build scanning projection"))
				{
					var statuses = realm.All<global::Data.RealmDatabase.Model.Process.RealmProcess>().ToList().Select(p =>
					{
						// Each process is evaluated against the complete form status dictionary
						// built in the step above, not against its own forms alone.
						var virtualStatus = _realmProcessStatusEvaluator.EvaluateStatus(p, formStatusHistoriesDic);
						return new {Process = p, VirtualProcessStatus = virtualStatus};
					});

					// statuses is a lazy query that runs here, still inside the realm callback
					// where the Realm objects may be read; processes whose virtual status has no
					// form status history, or whose history has no form status, are skipped.
					processStatusProjections.AddRange(statuses.Where(t => t.VirtualProcessStatus.FormStatusHistory?.FormStatus != null).Select(x => {
						var formStatus = x.VirtualProcessStatus.FormStatusHistory.FormStatus;

						return new RealmProcessStatusProjection
						{
							ProcessId = x.Process.Id,
							FormStatusHistoryId = x.VirtualProcessStatus.FormStatusHistory?.Id,
							SignificantFormId = x.VirtualProcessStatus.SignificantForm?.Id,
							
							Id = formStatus.Id,
							IsDraft = formStatus.IsDraft,
							IsInitial = formStatus.IsInitial,
							IsPassed = formStatus.IsPassed,
							IsTerminal = formStatus.IsTerminal,
							Title = formStatus.Title
						};
					}));
				}
			});

			await projectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(projectionRealm =>
			{
				// Removal and insertion share one write transaction, so the projection realm
				// commits either the old set or the complete new set, never an empty set between
				// them.
				projectionRealm.Write(() =>
				{
					using (_logger.Time("Writting projections"))
					{
						projectionRealm.RemoveAll<RealmFormStatusProjection>();
						projectionRealm.RemoveAll<RealmProcessStatusProjection>();
						projectionRealm.RemoveAll<RealmIssueStatusProjection>();
						
						
						projectionRealm.Add(formStatusProjections);
						projectionRealm.Add(processStatusProjections);
						projectionRealm.Add(issueStatusProjections);
					}
				});
			});
		}
	}
}
