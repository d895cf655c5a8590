/*
 * Stores and reads a form's assignment records in the project's Realm database. Each assignment is
 * a new RealmFormAssignee row, so SetAssigneeAsync appends and GetCurrentAssigneeAsync picks one
 * row by date order. All Realm work runs through the project context's realm thread, and the
 * converted entity is resolved with ResolveAsync after that call returns. ObserveAssignees
 * re-reads the whole list each time the children observer reports a change for the form.
 */
using Business.Contract.Manager;
using Business.Contract.Model.Form;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Assignee;
using Business.Contract.Service.Form;
using Business.Extension;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Common.Extension;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using DynamicData;
using EntitySynchronizer.Contract.Listener;
using EntitySynchronizer.Contract.Observer;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace Business.Service.Form
{
	internal class FormAssigneeService : AbstractProjectContextedService, IFormAssigneeService
	{
		private readonly IEntityConverter<RealmFormAssignee, IFormAssignee> _assigneeEntityConverter;
		private readonly IChildrenObserver<IFormAssignee> _formAssigneeChildrenObserver;
		private readonly IEntityIdGenerator<IFormAssignee> _formAssigneeIdGenerator;
		private readonly IEntityCreatedListener<IFormAssignee> _formAssigneeEntityCreatedListener;

		public FormAssigneeService(
			IBusinessContextManager businessContextManager,
			ICurrentProjectContextProvider currentProjectContextProvider,
			INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
			IEntityConverter<RealmFormAssignee, IFormAssignee> assigneeEntityConverter,
			IChildrenObserver<IFormAssignee> formAssigneeChildrenObserver,
			IEntityIdGenerator<IFormAssignee> formAssigneeIdGenerator,
			IEntityCreatedListener<IFormAssignee> formAssigneeEntityCreatedListener) :
			base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
		{
			assigneeEntityConverter.AssertNotNull(nameof(assigneeEntityConverter));
			formAssigneeChildrenObserver.AssertNotNull(nameof(formAssigneeChildrenObserver));
			formAssigneeIdGenerator.AssertNotNull(nameof(formAssigneeIdGenerator));
			formAssigneeEntityCreatedListener.AssertNotNull(nameof(formAssigneeEntityCreatedListener));

			_assigneeEntityConverter = assigneeEntityConverter;
			_formAssigneeChildrenObserver = formAssigneeChildrenObserver;
			_formAssigneeIdGenerator = formAssigneeIdGenerator;
			_formAssigneeEntityCreatedListener = formAssigneeEntityCreatedListener;
		}

		public async Task<IFormAssignee> GetCurrentAssigneeAsync(IForm form)
		{
			form.AssertNotNull(nameof(form));

			// The outer await waits for the realm-thread work, which returns the converted entity;
			// the inner await resolves that entity after leaving the realm thread.
			return await (await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
				{
					// ToList loads the rows so the ordering runs in memory over the loaded list. A
					// missing ReceivedDate counts as MaxValue, so a row not yet received sorts
					// ahead of received rows, and ties go to the newest CreatedDate. Example: A
					// with no ReceivedDate and B received yesterday gives A; two rows without
					// ReceivedDate give the one created later.
					var assignee = realm.All<RealmFormAssignee>().Where(c => c.FormId == form.Id).ToList().OrderByDescending(c => c.ReceivedDate.GetValueOrDefault(DateTimeOffset.MaxValue)).ThenByDescending(c => c.CreatedDate).FirstOrDefault();
					using (var conversionContext = ConversionContext.CreateNew())
					{
						return _assigneeEntityConverter.Convert(assignee, conversionContext);
					}
				})).ResolveAsync();
		}

		public IObservable<IEnumerable<IFormAssignee>> ObserveAssignees(IForm form)
		{
			// Defer builds a new chain for each subscriber, so each subscription starts its own
			// observation of the form's children.
			return Observable.Defer(() =>
			{
				// StartWith triggers the first load at subscribe time and each later change
				// triggers a full re-read. The first Switch drops a query still running when a
				// newer change arrives, and the second drops a pending resolve batch the same way,
				// so only the latest list is emitted.
				return _formAssigneeChildrenObserver.ObserveChildrenOf(form)
					.Select(_ => Unit.Default)
					.StartWith(Unit.Default)
					.Select(_ => CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
					{
						using (var conversionContext = ConversionContext.CreateNew())
						{
							return realm.All<RealmFormAssignee>().Where(c => c.FormId == form.Id).ToList().Select(c => _assigneeEntityConverter.Convert(c, conversionContext)).ToList();
						}
					}).ToObservable())
					.Switch()
					.Select(unresolvedAssignees => Task.WhenAll(unresolvedAssignees.Select(u => u.ResolveAsync())).ToObservable())
					.Switch();
			});

		}

		public async Task<IFormAssignee> SetAssigneeAsync(IForm form, AssigneeUpdateInfo assigneeUpdateInfo)
		{
			form.AssertNotNull(nameof(form));

			var assignee = await (await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
				{
					RealmFormAssignee realmFormAssignee = null;

					// The team is looked up before the write; a null AssignedTeam leaves both Team
					// and TeamId null.
					RealmTeam assignedTeam = null;
					if (assigneeUpdateInfo.AssignedTeam != null)
					{
						assignedTeam = realm.Get<RealmTeam>(assigneeUpdateInfo.AssignedTeam.Id);
					}

					realm.Write(() =>
					{
						// Every call adds a new row and leaves earlier assignments untouched;
						// CreatedDate set here is the tie-breaker GetCurrentAssigneeAsync uses,
						// and NeedSync starts true.
						realmFormAssignee = new RealmFormAssignee
						{
							Id = _formAssigneeIdGenerator.NewId(),
							FormId = form.Id,
							Form = realm.Find<RealmForm>(form.Id),
							CreatedByUser = realm.Find<RealmUser>(CurrentUser.Id),
							CreatedByUserId = CurrentUser.Id,
							CreatedByTeam = realm.Find<RealmTeam>(CurrentTeam.Id),
							CreatedByTeamId = CurrentTeam.Id,
							CreatedDate = DateTimeOffset.Now,
							NeedSync = true,
							Team = assignedTeam,
							TeamId = assignedTeam?.Id
						};

						// A null AssignedUsers adds no users; otherwise UserIds and Users are
						// filled from the same list in the same order.
						if (assigneeUpdateInfo.AssignedUsers != null)
						{
							realmFormAssignee.UserIds.AddRange(assigneeUpdateInfo.AssignedUsers.Select(u => u.Id));
							realmFormAssignee.Users.AddRange(
								assigneeUpdateInfo.AssignedUsers.Select(u => u.Id).Select(id => realm.Get<RealmUser>(id))
							);
						}

						realm.Add(realmFormAssignee);
					});

					using (var conversionContext = ConversionContext.CreateNew())
					{
						return _assigneeEntityConverter.Convert(realmFormAssignee, conversionContext);
					}
				})).ResolveAsync();

			// The listener is told only after the entity has been resolved, outside the realm
			// thread.
			_formAssigneeEntityCreatedListener.EntityCreated(assignee);

			return assignee;
		}
	}
}
