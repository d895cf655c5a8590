/*
 * Reads issue statuses and reads, records and observes status histories for the current project.
 * Each realm query runs inside a lambda handed to a realm service, and the matching converter
 * turns the realm objects into contract entities there. The unresolved results come back out of
 * the lambda and are resolved with ResolveAsync, usually after the conversion context has been
 * disposed. Two methods take a caller's Realm and return managed realm objects, and
 * AddIssueStatusHistoryAsync wraps one of them in its own write transaction. The two observe
 * methods pair child-change notifications from the history observer with fresh queries. No mutable
 * state is kept besides the injected collaborators and the project context, user and team read
 * from the base class at call time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Exceptions;
using Business.Contract.Manager;
using Business.Contract.Model.Category;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Service.Issue;
using Business.Extension;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Business.Service.ItemStatus;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Project;
using Data.RealmDatabase.Model.Projection.Status;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Contract.Listener;
using EntitySynchronizer.Contract.Observer;
using Realms;

namespace Business.Service.Issue
{
	/// <summary>
	/// Holds only injected collaborators. Every method reads CurrentProjectContext when it runs,
	/// not at construction, so results follow whichever project context is current at each call.
	/// </summary>
	internal class IssueStatusService : AbstractProjectContextedService, IIssueStatusService, IIssueStatusServiceInternal
	{
		/// <summary>
		/// Used only by the usable-statuses query, to get the codes of templates whose statuses may
		/// be offered.
		/// </summary>
		private readonly IIssueRealmHelper _issueRealmHelper;
		/// <summary>
		/// Consulted only when an issue has no status projection, to work out its latest history
		/// from the realm issue.
		/// </summary>
		private readonly IRealmIssueStatusEvaluator _realmIssueStatusEvaluator;
		/// <summary>
		/// Produces unresolved history entities inside realm lambdas. They are finished with
		/// ResolveAsync, in every method but one after the conversion context is disposed.
		/// </summary>
		private readonly IEntityConverter<RealmIssueStatusHistory, IIssueStatusHistory> _issueStatusHistoryEntityConverter;
		/// <summary>
		/// Same role as the history converter, for statuses. Each status query in this class
		/// converts through it.
		/// </summary>
		private readonly IEntityConverter<RealmIssueStatus, IIssueStatus> _issueStatusEntityConverter;
		/// <summary>
		/// Called by AddIssueStatusHistoryAsync after a successful write. The realm-level
		/// AddIssueStatusHistory does not call it.
		/// </summary>
		private readonly IEntityCreatedListener<IIssueStatusHistory> _issueStatusHistoryEntityCreatedListener;
		/// <summary>
		/// Supplies the child-change stream for an issue's histories. Both observe methods
		/// subscribe to it separately, per subscriber.
		/// </summary>
		private readonly IChildrenObserver<IIssueStatusHistory> _issueStatusHistoryChildrenObserver;
		/// <summary>
		/// Called once per new history row, inside the caller's write transaction.
		/// </summary>
		private readonly IEntityIdGenerator<IIssueStatusHistory> _issueStatusHistoryIdGenerator;

		/// <summary>
		/// The first three arguments go to the base class unchecked here. The remaining seven are
		/// asserted below.
		/// </summary>
		public IssueStatusService(IBusinessContextManager businessContextManager,
		                          ICurrentProjectContextProvider currentProjectContextProvider,
		                          INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
		                          IIssueRealmHelper issueRealmHelper,
		                          IRealmIssueStatusEvaluator realmIssueStatusEvaluator,
		                          IEntityConverter<RealmIssueStatusHistory, IIssueStatusHistory> issueStatusHistoryEntityConverter,
		                          IEntityConverter<RealmIssueStatus, IIssueStatus> issueStatusEntityConverter,
		                          IEntityCreatedListener<IIssueStatusHistory> issueStatusHistoryEntityCreatedListener,
		                          IChildrenObserver<IIssueStatusHistory> issueStatusHistoryChildrenObserver,
		                          IEntityIdGenerator<IIssueStatusHistory> issueStatusHistoryIdGenerator) : base(businessContextManager,
		                                                                                                        currentProjectContextProvider,
		                                                                                                        nonCriticalServiceErrorTrackingService)
		{
			// Every dependency is checked before any field is assigned, so a null argument fails
			// construction without leaving a partly built service.
			issueRealmHelper.AssertNotNull(nameof(issueRealmHelper));
			realmIssueStatusEvaluator.AssertNotNull(nameof(realmIssueStatusEvaluator));
			issueStatusHistoryEntityConverter.AssertNotNull(nameof(issueStatusHistoryEntityConverter));
			issueStatusEntityConverter.AssertNotNull(nameof(issueStatusEntityConverter));
			issueStatusHistoryEntityCreatedListener.AssertNotNull(nameof(issueStatusHistoryEntityCreatedListener));
			issueStatusHistoryChildrenObserver.AssertNotNull(nameof(issueStatusHistoryChildrenObserver));
			issueStatusHistoryIdGenerator.AssertNotNull(nameof(issueStatusHistoryIdGenerator));

			_issueRealmHelper = issueRealmHelper;
			_realmIssueStatusEvaluator = realmIssueStatusEvaluator;
			_issueStatusHistoryEntityConverter = issueStatusHistoryEntityConverter;
			_issueStatusEntityConverter = issueStatusEntityConverter;
			_issueStatusHistoryEntityCreatedListener = issueStatusHistoryEntityCreatedListener;
			_issueStatusHistoryChildrenObserver = issueStatusHistoryChildrenObserver;
			_issueStatusHistoryIdGenerator = issueStatusHistoryIdGenerator;
		}

		/// <summary>
		/// Builds the history through the realm-level AddIssueStatusHistory inside its own write,
		/// converts it, resolves it, and then notifies the created listener. The note passes
		/// through unchanged, and AddIssueStatusHistory stores null as an empty string.
		/// </summary>
		public async Task<IIssueStatusHistory> AddIssueStatusHistoryAsync(IIssue issue, IssueStatusHistoryInfo historyInfo)
		{
			// The timestamp is taken on the calling thread before the realm work is queued, so it
			// reflects when the call was made, not when the write ran.
			var createdDate = DateTime.Now;
			// Two awaits are needed. The inner one yields the unresolved entity returned from the
			// realm lambda, and ResolveAsync then completes it outside that lambda.
			var history = await (await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
			                                                                                        {
				                                                                                        // Both lookups happen on the realm thread because
				                                                                                        // realm objects belong to the thread that reads
				                                                                                        // them. AddIssueStatusHistory reads realmIssue.Id
				                                                                                        // and realmIssueStatus.Id, so a missing issue or
				                                                                                        // status fails there.
				                                                                                        var realmIssue = realm.Find<RealmIssue>(issue.Id);
				                                                                                        // Only the Id of the status is read, so
				                                                                                        // historyInfo.IssueStatus must be non-null.
				                                                                                        // Otherwise this line throws before any write
				                                                                                        // starts.
				                                                                                        var realmIssueStatus = realm.Find<RealmIssueStatus>(historyInfo.IssueStatus.Id);
				                                                                                        // Declared outside the write so that the object
				                                                                                        // added inside the transaction is still reachable
				                                                                                        // for conversion after the commit.
				                                                                                        RealmIssueStatusHistory newIssueStatusHistory = null;
				                                                                                        // The local DateTime is converted to DateTimeOffset
				                                                                                        // with the local offset, because DateTime.Now has
				                                                                                        // Kind Local. The write commits when the lambda
				                                                                                        // returns, which meets AddIssueStatusHistory's
				                                                                                        // requirement of an open transaction.
				                                                                                        realm.Write(() => { newIssueStatusHistory = AddIssueStatusHistory(realm, realmIssue, realmIssueStatus, createdDate, historyInfo.Note); });
				                                                                                        // The context lives only for this single conversion.
				                                                                                        // It is disposed as the lambda returns, before
				                                                                                        // ResolveAsync runs.
				                                                                                        using (var conversionContext = ConversionContext.CreateNew())
				                                                                                        {
					                                                                                        // Conversion reads the committed managed object
					                                                                                        // inside the same realm lambda that wrote it.
					                                                                                        return _issueStatusHistoryEntityConverter.Convert(newIssueStatusHistory, conversionContext);
				                                                                                        }
			                                                                                        })).ResolveAsync();
			// Listeners are notified only after the write committed and the entity resolved. A
			// failed write or conversion never notifies them.
			_issueStatusHistoryEntityCreatedListener.EntityCreated(history);
			// The caller gets the same resolved instance that was passed to the listener.
			return history;
		}

		/// <summary>
		/// Returns the template's status with the lowest Sort and ignores IsDraft, completed with
		/// ResolveAsync. A template with no statuses makes the realm lambda throw.
		/// </summary>
		public async Task<IIssueStatus> GetDefaultIssueStatusAsync(IIssueTemplate issueTemplate)
		{
			var unresolvedIssueStatus = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
			                                                                                                       {
				                                                                                                       // The template Id filter is given twice, once as a
				                                                                                                       // predicate and once as text built from the Id.
				                                                                                                       var issueStatuses = realm.GetMany<RealmIssueStatus>(x =>
				                                                                                                                                                          x.IssueTemplateId == issueTemplate.Id,
				                                                                                                                                                          $"IssueTemplateId == {issueTemplate.Id}");
				                                                                                                       // An empty template is treated as a sanity error and
				                                                                                                       // thrown, while GetIssueStatusesAsync only tracks
				                                                                                                       // the same condition and returns an empty result.
				                                                                                                       if (issueStatuses.IsEmpty())
				                                                                                                       {
					                                                                                                       throw new BusinessSanityException($"No issue status was found for {issueTemplate}");
				                                                                                                       }

				                                                                                                       // The default is the status with the lowest Sort.
				                                                                                                       // With equal Sort values, the order of the query
				                                                                                                       // result decides.
				                                                                                                       var status = issueStatuses.OrderBy(s => s.Sort).First();
				                                                                                                       using (var conversionContext = ConversionContext.CreateNew())
				                                                                                                       {
					                                                                                                       return _issueStatusEntityConverter.Convert(status, conversionContext);
				                                                                                                       }
			                                                                                                       });
			// The realm lambda returned an unresolved entity, and it is resolved here.
			return await unresolvedIssueStatus.ResolveAsync();
		}

		/// <summary>
		/// Returns every status of the template in the order the query yields them, without
		/// sorting. Any ordering is left to the caller.
		/// </summary>
		public async Task<IEnumerable<IIssueStatus>> GetIssueStatusesAsync(IIssueTemplate issueTemplate)
		{
			var issueStatusUnresolvedEntities = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
			                                                                                                              {
				                                                                                                              var allStatus = realm.GetMany<RealmIssueStatus>(x =>
				                                                                                                                                                              x.IssueTemplateId == issueTemplate.Id,
				                                                                                                                                                              $"IssueTemplateId == {issueTemplate.Id}");
				                                                                                                              using (var conversionContext = ConversionContext.CreateNew())
				                                                                                                              {
					                                                                                                              // ToList forces every conversion while the context
					                                                                                                              // is still open. A lazy Select would run only after
					                                                                                                              // the using block had disposed the context and the
					                                                                                                              // lambda had returned.
					                                                                                                              return allStatus.Select(s => _issueStatusEntityConverter.Convert(s, conversionContext)).ToList();
				                                                                                                              }
			                                                                                                              });
			// Reports a template without statuses as a non-critical error and still returns the
			// empty set, so callers get no exception.
			if (!issueStatusUnresolvedEntities.Any())
			{
				var exception = new BusinessSanityException($"No issue status was found for {issueTemplate}");
				// The exception is built only for tracking and is never thrown, so execution
				// continues to resolve an empty list.
				NonCriticalServiceErrorTrackingService.TrackNonCriticalError(exception);
			}

			// Task.WhenAll on an empty sequence completes at once with an empty array.
			return await Task.WhenAll(issueStatusUnresolvedEntities.Select(u => u.ResolveAsync()));
		}

		/// <summary>
		/// Covers published, usable templates across all subcategories, by passing no subcategory
		/// to the shared helper.
		/// </summary>
		public Task<IEnumerable<IIssueStatus>> GetUsableIssueStatusesInProjectAsync()
			=> GetUsableIssueStatusesInProjectWithOptionalSubcategoryAsync();

		/// <summary>
		/// Narrows the same query to templates whose SubcategoryId matches the given subcategory.
		/// </summary>
		public Task<IEnumerable<IIssueStatus>> GetUsableIssueStatusesInProjectAsync(ISubcategory subcategory)
		{
			// Only the overload taking a subcategory rejects null. The parameterless overload
			// passes null internally to mean every subcategory.
			subcategory.AssertNotNull(nameof(subcategory));
			return GetUsableIssueStatusesInProjectWithOptionalSubcategoryAsync(subcategory);
		}

		/// <summary>
		/// Emits the issue's whole history list on subscription and again after every child change.
		/// Each emission comes from a new query rather than from applying the change to the
		/// previous list.
		/// </summary>
		public IObservable<IEnumerable<IIssueStatusHistory>> ObserveIssueStatusHistories(IIssue issue)
		{
			// Defer gives each subscriber its own child observer subscription and its own initial
			// query.
			return Observable.Defer(() =>
			                        {
				                        // The payload of each change is discarded because the list
				                        // is queried again in full. Additions, removals and any
				                        // other actions all trigger the same reload.
				                        var statusHistoryChanged = _issueStatusHistoryChildrenObserver.ObserveChildrenOf(issue).Select(_ => Unit.Default);

				                        // StartWith makes the list load once on subscription,
				                        // before any child change arrives.
				                        return statusHistoryChanged
					                       .StartWith(Unit.Default)
					                       .Select(_ =>
					                               {
						                               // Each trigger starts a new realm query. The Switch
						                               // that follows keeps only the newest one: if a
						                               // change arrives before the previous query
						                               // completes, the older result is dropped. The second
						                               // Select and Switch apply the same rule to
						                               // resolution, so a slow resolution is abandoned once
						                               // a newer list arrives. The emitted list keeps realm
						                               // order and is not sorted.
						                               return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm => 
							                                                                                                   {
								                                                                                                   // A new context is created per query, and it is
								                                                                                                   // disposed before the resolution step that follows
								                                                                                                   // the first Switch.
								                                                                                                   using (var conversionContext = ConversionContext.CreateNew())
								                                                                                                   {
									                                                                                                   // ToList materializes the realm results on the realm
									                                                                                                   // thread before conversion, because realm objects
									                                                                                                   // are read only on that thread.
									                                                                                                   return realm.All<RealmIssueStatusHistory>()
									                                                                                                               .Where(c => c.IssueId == issue.Id)
									                                                                                                               .ToList()
									                                                                                                               .Select(h => _issueStatusHistoryEntityConverter.Convert(h, conversionContext))
									                                                                                                               .ToList();
								                                                                                                   }
							                                                                                                   }).ToObservable();
					                               })
					                       .Switch()
					                       .Select(unresolvedHistories => Task.WhenAll(unresolvedHistories.Select(u => u.ResolveAsync())).ToObservable())
					                       .Switch();
			                        });
		}

		/// <summary>
		/// Emits a nullable value: first the latest history found at subscription, then each
		/// history reported as Added. Removals and other actions are filtered out. Added histories
		/// are taken straight from the change notification rather than re-queried, so they are not
		/// compared with the initial value or with each other.
		/// </summary>
		public IObservable<IIssueStatusHistory?> ObserveLatestIssueStatusHistory(IIssue issue)
		{
			// Because of Defer, the initial lookup starts only when someone subscribes, and it
			// runs again for each new subscriber.
			return Observable.Defer(() =>
			                        {
				                        // The first source emits one value: the current latest
				                        // history, or null when none can be found. The second
				                        // source emits each history added after subscription.
				                        // Merge does not order them, so an added history can
				                        // arrive before the initial lookup finishes and then be
				                        // overtaken by it.
				                        return Observable.Merge(Task.Run(async () =>
				                                                         {
					                                                         // Task.Run starts the two lookups one after the
					                                                         // other. The projection realm is read first, then
					                                                         // the project realm, and the frozen projection is
					                                                         // carried from the first lambda into the second.
					                                                         var projection = await CurrentProjectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(realm => 
						                                                                                                                                                              {
							                                                                                                                                                              // The projection is looked up in the projection
							                                                                                                                                                              // realm, which is separate from the project realm.
							                                                                                                                                                              // It is frozen so the result can be read after
							                                                                                                                                                              // leaving that realm's thread.
							                                                                                                                                                              var realmProjection = realm.Find<RealmIssueStatusProjection>(issue.Id);

							                                                                                                                                                              // Projections are volatile, frozen objects (read-only).
							                                                                                                                                                              return realmProjection?.Freeze();
						                                                                                                                                                              });

					                                                         // Everything from here runs against the project
					                                                         // realm, where the histories and issues live.
					                                                         return await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
					                                                                                                                                          {
						                                                                                                                                          RealmIssueStatusHistory? latestStatusHistory;
																												
						                                                                                                                                          // A projection, when present, names the latest
						                                                                                                                                          // history directly. Without one, the evaluator
						                                                                                                                                          // derives it from the issue itself.
						                                                                                                                                          if (projection is not null)
						                                                                                                                                          {
							                                                                                                                                          // Find returns null if the projection points at a
							                                                                                                                                          // history missing from the project realm, and the
							                                                                                                                                          // observable then emits null.
							                                                                                                                                          latestStatusHistory = realm.Find<RealmIssueStatusHistory>(projection.IssueStatusHistoryId);
						                                                                                                                                          }
						                                                                                                                                          else
						                                                                                                                                          {
							                                                                                                                                          // Find's result goes straight to the evaluator. When
							                                                                                                                                          // the issue is absent from the project realm, that
							                                                                                                                                          // result is null.
							                                                                                                                                          latestStatusHistory = _realmIssueStatusEvaluator.EvaluateStatus(realm.Find<RealmIssue>(issue.Id));
						                                                                                                                                          }

						                                                                                                                                          // Either branch can end with null. The initial
						                                                                                                                                          // emission is then a null value rather than an error
						                                                                                                                                          // or no value.
						                                                                                                                                          if (latestStatusHistory is null)
						                                                                                                                                          {
							                                                                                                                                          return null;
						                                                                                                                                          }

						                                                                                                                                          // Here the context stays open until resolution
						                                                                                                                                          // finishes, because GetResult completes inside the
						                                                                                                                                          // using block, unlike the other methods, which
						                                                                                                                                          // resolve after disposal.
						                                                                                                                                          using (var conversionContext = ConversionContext.CreateNew())
						                                                                                                                                          {
							                                                                                                                                          // The conversion result is resolved synchronously
							                                                                                                                                          // here, blocking the realm thread until it
							                                                                                                                                          // completes, so the returned value is already
							                                                                                                                                          // resolved.
							                                                                                                                                          return _issueStatusHistoryEntityConverter.Convert(latestStatusHistory, conversionContext)
							                                                                                                                                                                                   .ResolveAsync()
							                                                                                                                                                                                   .GetAwaiter()
							                                                                                                                                                                                   .GetResult();
						                                                                                                                                          }
					                                                                                                                                          });
				                                                                                                      })
				                                           .ToObservable(),
				                                           _issueStatusHistoryChildrenObserver.ObserveChildrenOf(issue)
				                                                                              .Where(x => x.Action == DependencyAction.Added)
				                                                                              .Select(x => x.Entity));
			                        });
		}

		/// <summary>
		/// Works inside the caller's realm and returns a managed RealmIssueStatus of that realm,
		/// usable only where that realm instance is.
		/// </summary>
		public RealmIssueStatus GetDefaultIssueStatus(Realm realm, RealmIssueTemplate issueTemplate)
		{
			// Same template filter as the async methods, applied to the realm the caller supplies.
			var issueStatuses = realm.GetMany<RealmIssueStatus>(x => x.IssueTemplateId == issueTemplate.Id, $"IssueTemplateId == {issueTemplate.Id}");

			// Throws when the template has no statuses at all, inside the caller's realm context,
			// so a caller already in a write transaction sees the exception there.
			if (issueStatuses.IsEmpty())
			{
				throw new BusinessSanityException($"No issue status was found for {issueTemplate}");
			}

			// Sorts by Sort and then takes the first status flagged IsDraft, so this can differ
			// from the async GetDefaultIssueStatusAsync, which takes the lowest Sort regardless of
			// draft. If no status is a draft, this returns null even though the template has
			// statuses.
			return issueStatuses.OrderBy(status => status.Sort).FirstOrDefault(s => s.IsDraft);
		}

		/// <summary>
		/// Must run inside a write transaction on the given realm. It only adds the object and
		/// leaves the commit to the caller.
		/// </summary>
		public RealmIssueStatusHistory AddIssueStatusHistory(Realm realm,
		                                                     RealmIssue realmIssue,
		                                                     RealmIssueStatus realmIssueStatus,
		                                                     DateTimeOffset createdDate,
		                                                     string? note = null)
		{
			// Both the relation objects and their Id fields are set, so queries by Id, such as the
			// IssueId filter in ObserveIssueStatusHistories, see the new row. NeedSync marks it
			// for upload.
			var history = new RealmIssueStatusHistory
			              {
				              Id = _issueStatusHistoryIdGenerator.NewId(),
				              Issue = realm.Find<RealmIssue>(realmIssue.Id),
				              IssueId = realmIssue.Id,
				              IssueStatus = realmIssueStatus,
				              IssueStatusId = realmIssueStatus.Id,
				              CreatedByUser = realm.Find<RealmUser>(CurrentUser.Id),
				              CreatedByUserId = CurrentUser.Id,
				              CreatedByTeam = realm.Find<RealmTeam>(CurrentTeam.Id),
				              CreatedByTeamId = CurrentTeam.Id,
				              CreatedDate = createdDate,
				              Note = note ?? String.Empty,
				              NeedSync = true
			              };

			// update: false makes Add throw if an object with the generated Id already exists,
			// instead of overwriting it.
			realm.Add(history, update: false);

			// The returned history is managed by the given realm. Issue is fetched again by Id in
			// that realm, while IssueStatus is linked exactly as passed. CreatedByUser and
			// CreatedByTeam come from Find on the current user and team Ids, so they are null when
			// those objects are absent, while the Id fields are still set.
			return history;
		}

		/// <summary>
		/// A null subcategory means statuses from all published templates in the project.
		/// </summary>
		private async Task<IEnumerable<IIssueStatus>> GetUsableIssueStatusesInProjectWithOptionalSubcategoryAsync(ISubcategory? subcategory = null)
		{
			// Keeps only published templates whose Code is among the usable codes, then picks one
			// template per Code and returns all of its statuses. Example: two published templates
			// share Code A with equal ReceivedDate and CreatedDate t1 earlier than t2. Only the t2
			// template's statuses are returned, and the older template is skipped.
			var issueStatusesUnresolvedEntities = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
			                                                                                                                 {
				                                                                                                                 // Usable codes are computed once per call on the
				                                                                                                                 // realm thread and used to filter templates after
				                                                                                                                 // they are materialized.
				                                                                                                                 var usableIssueTemplateCodes = _issueRealmHelper.GetCodesOfUsableIssueTemplates(realm);
				                                                                                                                 // IsPublished is filtered inside the realm query,
				                                                                                                                 // before any in-memory step.
				                                                                                                                 var issueTemplatesToGetStatusesFrom = realm.All<RealmIssueTemplate>()
				                                                                                                                                                            .Where(t => t.IsPublished);
				                                                                                                                 if (subcategory is not null)
				                                                                                                                 {
					                                                                                                                 // This filter applies before grouping. The newest
					                                                                                                                 // template per code is therefore chosen only among
					                                                                                                                 // templates in this subcategory, not among all
					                                                                                                                 // templates sharing the code.
					                                                                                                                 issueTemplatesToGetStatusesFrom = issueTemplatesToGetStatusesFrom.Where(t => t.SubcategoryId == subcategory.Id);
				                                                                                                                 }

				                                                                                                                 // ToList runs the realm query first, because the
				                                                                                                                 // Contains filter and the grouping are done in
				                                                                                                                 // memory rather than by realm.
				                                                                                                                 var allStatuses = issueTemplatesToGetStatusesFrom.ToList()
				                                                                                                                                                                  .Where(t => usableIssueTemplateCodes.Contains(t.Code))
				                                                                                                                                                                  .GroupBy(t => t.Code)
				                                                                                                                                                                  .Select(g => g.OrderByDescending(t => t.ReceivedDate)
				                                                                                                                                                                                .ThenByDescending(t => t.CreatedDate)
				                                                                                                                                                                                .FirstOrDefault())
				                                                                                                                                                                  .ToList()
				                                                                                                                                                                  .SelectMany(t => t.IssueStatuses.ToList());

				                                                                                                                 using (var conversionContext = ConversionContext.CreateNew())
				                                                                                                                 {
					                                                                                                                 // All statuses share one conversion context, which
					                                                                                                                 // is disposed before the entities are resolved
					                                                                                                                 // outside the realm thread.
					                                                                                                                 return allStatuses.Select(s => _issueStatusEntityConverter.Convert(s, conversionContext)).ToList();
				                                                                                                                 }
			                                                                                                                 });

			// Statuses come back grouped by template in grouping order, each group keeping its
			// template's status order. ResolveAsync runs after the realm lambda has returned.
			return await Task.WhenAll(issueStatusesUnresolvedEntities.Select(u => u.ResolveAsync()));
		}
	}
}
