/*
 * Turns each newly created issue status history entity into an issue-status-changed automation
 * event for the base emitter, which receives the stream through the ObserveEvents override. For
 * every entity the creation observer reports, the code fetches the current project context, finds
 * the stored history record by the entity's id on the project's realm thread, converts that
 * record's issue into the business model, and pairs the converted issue with the entity. A failure
 * at any step is logged and yields no event, so one bad entity does not end the stream.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Business.Contract.Manager;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Context.Project;
using Business.Daemon.Automation.EntityCreationObserver;
using Business.Daemon.Automation.EventEmitter.Contract;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;

namespace Business.Daemon.Automation.EventEmitter
{
	internal class IssueStatusChangedTypeAutomationEventEmitter : AbstractAutomationEventEmitter<Daemon.Automation.EventEmitter.EventArgument.IssueStatusChangedTypeAutomationEventArgument>,
	                                                              IIssueStatusChangedTypeAutomationEventEmitter
	{
		private readonly IBusinessContextManager _businessContextManager;

		private readonly
			IEntityCreationObserver<IIssueStatusHistory> _entityCreationObserver;

		/// <summary>
		/// Converts the issue linked from a stored status history record into an IIssue.
		/// </summary>
		private readonly
			IEntityConverter<RealmIssue, IIssue> _formEntityConverter;

		private readonly IProjectContextProvider _projectContextProvider;

		public IssueStatusChangedTypeAutomationEventEmitter(ILogger logger,
		                                             IBusinessContextManager businessContextManager,
		                                             IProjectContextProvider projectContextProvider,
		                                             IEntityConverter<RealmIssue, IIssue> formEntityConverter,
		                                             IEntityCreationObserver<IIssueStatusHistory> formStatusHistoryEntityCreationObserver,
		                                             IScheduler scheduler = null) :
			base(logger, scheduler)
		{
			// Each dependency is checked before any field is set, so a missing one fails
			// construction instead of a later lookup.
			businessContextManager.AssertNotNull(nameof(businessContextManager));
			projectContextProvider.AssertNotNull(nameof(projectContextProvider));
			formEntityConverter.AssertNotNull(nameof(formEntityConverter));
			formStatusHistoryEntityCreationObserver.AssertNotNull(nameof(formStatusHistoryEntityCreationObserver));

			_businessContextManager = businessContextManager;
			_projectContextProvider = projectContextProvider;
			_formEntityConverter = formEntityConverter;
			_entityCreationObserver = formStatusHistoryEntityCreationObserver;
		}

		protected override IObservable<Daemon.Automation.EventEmitter.EventArgument.IssueStatusChangedTypeAutomationEventArgument> ObserveEvents()
		{
			// Concat keeps every lookup and emits results in the order the entries arrived, so
			// bursts yield one event per entry.
			return _entityCreationObserver.CreatedEntityObservable
			                              .Select(async entity =>
			                              {
			                              	try
			                              	{
			                              		var issue = null as IIssue;

			                              		using (var conversionContext = ConversionContext.CreateNew())
			                              		{
			                              			// The project context is resolved as each entity
			                              			// arrives, not once at construction.
			                              			var projectContext =
			                              				_projectContextProvider.GetProjectContext(_businessContextManager);

			                              			await
				                              			projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
				                              			{
					                              			// If no record matches the id, the null result makes
					                              			// the next line throw, and the catch below drops the
					                              			// entity.
					                              			var formStatusHistoryModel =
						                              			realm.Find<RealmIssueStatusHistory>(entity.Id);
					                              			// .Result blocks the realm thread until the
					                              			// conversion resolves, so issue is set before the
					                              			// awaited call returns and before the conversion
					                              			// context is disposed.
					                              			issue = _formEntityConverter.Convert(formStatusHistoryModel.Issue,
					                              			                                    conversionContext).ResolveAsync().Result;
				                              			});
			                              		}

			                              		// The event carries the converted issue together
			                              		// with the observed history entity itself, not the
			                              		// realm record.
			                              		return new Daemon.Automation.EventEmitter.EventArgument.IssueStatusChangedTypeAutomationEventArgument(issue, entity);
			                              	}
			                              	catch (Exception e)
			                              	{
			                              		Logger.Error($"[{this.GetType().Name}] Entity creation observed but failed to emit event.\n{e.ToString()}");

			                              		// Returning null instead of rethrowing keeps the
			                              		// observable alive; the Where filter then removes
			                              		// these nulls so no event is emitted.
			                              		return null;
			                              	}
			                              })
			                              .Concat()
			                              .Where(x => x != null);
		}
		
	}
}
