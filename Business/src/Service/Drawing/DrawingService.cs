/*
 * Reads drawings and the entities attached to them from the current project's Realm database and
 * turns them into business-model aggregates. Every query runs in a callback passed to
 * ExecuteInRealmThreadAsync, which hands it the Realm instance, and each batch of conversions
 * shares one ConversionContext. The one-shot getters return tasks. The Observe methods return
 * observables that run their query once at subscription and again whenever a children observer
 * reports a change under the drawing. Some getters return unresolved entities from the realm
 * callback and call ResolveAsync on them only after the callback has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Business.Contract.Service.Drawing;
using Business.Service.ErrorTracking;
using Business.Contract.Manager;
using Business.Provider;
using Realms;
using Business.Model;
using Business.Contract.Model.Drawing;
using Business.Model.EntityConverter;
using Data.RealmDatabase.Model.Drawing;
using Business.Contract.Model.Location;
using Data.RealmDatabase.Model.Location;
using Business.Contract.Model.Process;
using Data.RealmDatabase.Model.Process;
using Business.Contract.Model.Issue;
using Data.RealmDatabase.Model.Issue;
using Business.Contract.Model.Form;
using Data.RealmDatabase.Model.Form;
using Business.Contract.Model.Project;
using Data.RealmDatabase.Model.DrillDown;
using Business.Contract.Model.DrillDown;
using EntitySynchronizer.Contract.Observer;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Reactive;
using Common.Extension;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Form.FormStatus;
using Business.Service.ItemStatus;
using Business.Model.Entity.Process;


namespace Business.Service.Drawing
{
	internal partial class DrawingService : AbstractProjectContextedService, IDrawingService
	{


		/// <summary>
		/// Base for aggregates rooted in a drawing; it gives the root entity the name Drawing.
		/// </summary>
		internal class DrawingAggregateBase : BaseAggregate<IDrawing>
		{

			public DrawingAggregateBase(IDrawing rootEntity) : base(rootEntity)
			{

			}

			public IDrawing Drawing => RootEntity;


		}

		internal partial class DrawingAggregate : DrawingAggregateBase, IDrawingAggregate
		{

			/// <summary>
			/// The drawing set may be null, because GetDrawingFromIdAsync passes null for a drawing
			/// that has no set.
			/// </summary>
			public DrawingAggregate(IDrawing rootEntity, IDrawingSet drawingSet) : base(rootEntity)
			{
				DrawingSet = drawingSet;
			}


		
		}


		internal partial class DrawingInfoAggregate : DrawingAggregateBase, IDrawingInfoAggregate
		{

			/// <summary>
			/// Pairs a drawing with an issue count that the caller supplies as it stands; nothing
			/// here computes it.
			/// </summary>
			public DrawingInfoAggregate(IDrawing rootEntity, int issueCount) : base(rootEntity)
			{
				IssueCount = issueCount;
			}

			

		}


		internal partial class DrawingLocationAggregate : BaseAggregate<IDrawing>, IDrawingLocationAggregate
		{

			/// <summary>
			/// Derives from BaseAggregate directly rather than DrawingAggregateBase, so it declares
			/// its own Drawing property. The process and issue aggregates extend it, so they carry
			/// a location too.
			/// </summary>
			public DrawingLocationAggregate(IDrawing rootEntity, ILocation location) : base(rootEntity)
			{
				Location = location;
			}

			public IDrawing Drawing => RootEntity;


		}


		internal partial class DrawingDrillDownAggregate : BaseAggregate<IDrawing>, IDrawingDrillDownAggregate
		{

			/// <summary>
			/// Pairs a drawing with one of its drill-downs, as built in ObserveDrillDowns.
			/// </summary>
			public DrawingDrillDownAggregate(IDrawing rootEntity, IDrillDown drillDown) : base(rootEntity)
			{
				DrillDown = drillDown;
			}

			public IDrawing Drawing => RootEntity;


		}


		internal partial class DrawingProcessAggregate : DrawingLocationAggregate, IDrawingProcessAggregate
		{

			/// <summary>
			/// processVirtualStatus is null when ObserveProcesses finds no form status in the
			/// evaluated process status.
			/// </summary>
			public DrawingProcessAggregate(IDrawing rootEntity, ILocation location, IProcess process, IProcessVirtualStatus processVirtualStatus) : base(rootEntity, location)
			{
				Process = process;

				LatestProcessVirtualStatus = processVirtualStatus;
			}


		}
		
		internal partial class DrawingIssueAggregate : DrawingLocationAggregate, IDrawingIssueAggregate
		{

			/// <summary>
			/// latestIssueStatus is the converted status of the history entry that the issue status
			/// evaluator picked.
			/// </summary>
			public DrawingIssueAggregate(IDrawing rootEntity, ILocation location, IIssue issue, IIssueStatus latestIssueStatus) : base(rootEntity, location)
			{
				Issue = issue;

				LatestIssueStatus = latestIssueStatus;

			}


		}
		


		/// <summary>
		/// Every dependency is checked with AssertNotNull before any field is assigned, so a
		/// missing registration fails at construction and not at first query.
		/// </summary>
		public DrawingService(
			IBusinessContextManager businessContextManager,
			ICurrentProjectContextProvider currentProjectContextProvider,
			INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
			IEntityConverter<RealmDrawingSet, IDrawingSet> drawingSetEntityConverter,
			IEntityConverter<RealmDrawing, IDrawing> drawingEntityConverter,
			IEntityConverter<RealmDrillDown, IDrillDown> drillDownEntityConverter,
			IEntityConverter<RealmLocation, ILocation> locationEntityConverter,
			IEntityConverter<RealmProcess, IProcess> processEntityConverter,
			IEntityConverter<RealmIssue, IIssue> issueEntityConverter,
			IEntityConverter<RealmIssueStatus, IIssueStatus> issueStatusEntityConverter,
			IEntityConverter<RealmForm, IForm> formEntityConverter,
			IEntityConverter<RealmFormStatus, IFormStatus> formStatusEntityConverter,
			IChildrenObserver<IDrillDown> drillDownChildrenObserver,
			IChildrenObserver<ILocation> locationChildrenObserver,
			IChildrenObserver<IProcess> processChildrenObserver,
			IChildrenObserver<IIssue> issueChildrenObserver,
			IChildrenObserver<IIssueStatusHistory> issueStatusHistoryChildrenObserver,
			IChildrenObserver<IFormStatusHistory> formStatusHistoryChildrenObserver,
			IRealmProcessStatusEvaluator realmProcessStatusEvaluator,
			IRealmIssueStatusEvaluator realmIssueStatusEvaluator) : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
		{
			drawingSetEntityConverter.AssertNotNull(nameof(drawingSetEntityConverter));
			drawingEntityConverter.AssertNotNull(nameof(drawingEntityConverter));
			drillDownEntityConverter.AssertNotNull(nameof(drillDownEntityConverter));
			locationEntityConverter.AssertNotNull(nameof(locationEntityConverter));
			processEntityConverter.AssertNotNull(nameof(processEntityConverter));
			issueEntityConverter.AssertNotNull(nameof(issueEntityConverter));
			issueStatusEntityConverter.AssertNotNull(nameof(issueStatusEntityConverter));
			formEntityConverter.AssertNotNull(nameof(formEntityConverter));
			formStatusEntityConverter.AssertNotNull(nameof(formStatusEntityConverter));
			drillDownChildrenObserver.AssertNotNull(nameof(drillDownChildrenObserver));
			locationChildrenObserver.AssertNotNull(nameof(locationChildrenObserver));
			processChildrenObserver.AssertNotNull(nameof(processChildrenObserver));
			issueChildrenObserver.AssertNotNull(nameof(issueChildrenObserver));
			issueStatusHistoryChildrenObserver.AssertNotNull(nameof(issueStatusHistoryChildrenObserver));
			formStatusHistoryChildrenObserver.AssertNotNull(nameof(formStatusHistoryChildrenObserver));
			realmProcessStatusEvaluator.AssertNotNull(nameof(realmProcessStatusEvaluator));
			realmIssueStatusEvaluator.AssertNotNull(nameof(realmIssueStatusEvaluator));


			// The converters map Realm entities to business interfaces, the observers signal
			// changes below a drawing, and the evaluators choose the current process or issue
			// status.
			_drawingSetEntityConverter = drawingSetEntityConverter;
			_drawingEntityConverter = drawingEntityConverter;
			_drillDownEntityConverter = drillDownEntityConverter;
			_locationEntityConverter = locationEntityConverter;
			_processEntityConverter = processEntityConverter;
			_issueEntityConverter = issueEntityConverter;
			_issueStatusEntityConverter = issueStatusEntityConverter;
			_formEntityConverter = formEntityConverter;
			_formStatusEntityConverter = formStatusEntityConverter;
			_drillDownChildrenObserver = drillDownChildrenObserver;
			_locationChildrenObserver = locationChildrenObserver;
			_processChildrenObserver = processChildrenObserver;
			_issueChildrenObserver = issueChildrenObserver;
			_issueStatusHistoryChildrenObserver = issueStatusHistoryChildrenObserver;
			_formStatusHistoryChildrenObserver = formStatusHistoryChildrenObserver;
			_realmProcessStatusEvaluator = realmProcessStatusEvaluator;
			_realmIssueStatusEvaluator = realmIssueStatusEvaluator;
		}


		public Task<IEnumerable<IDrawingAggregate>> GetAllDrawingsAsync()
		{
			// GetAllDrawings converts and resolves inside the realm callback, so the aggregates
			// come back ready to use.
			return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm => GetAllDrawings(realm));
		}



		public async Task<IEnumerable<IDrawingSet>> GetAllDrawingSetsAsync()
		{
			// The sets are only converted on the realm thread. They are resolved afterwards,
			// concurrently, through Task.WhenAll, which keeps the input order and yields an empty
			// array for an empty database.
			var unresolvedDrawingSets = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm => GetAllDrawingSets(realm));

			return await Task.WhenAll(unresolvedDrawingSets.Select(u => u.ResolveAsync()));
		}

		public Task<IEnumerable<string>> GetAllDrawingTagsAsync()
		{
			// ToList loads the tags before the in-memory Select and Distinct. Titles are
			// deduplicated, so tags titled A, A and B yield A and B. The cast matches the generic
			// result type.
			return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm => realm.All<RealmDrawingTag>().ToList().Select(t => t.Title).Distinct().ToList() as IEnumerable<string>);
		}

		public async Task<IDrawing> GetMainDrawingAsync(IProject project)
		{
			// The query uses the current project context and GetMainDrawing's fallback rules.
			var drawing = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(GetMainDrawing);
			// Null means the project has no drawings at all.
			if (drawing == null)
				return null;

			return await drawing.ResolveAsync();
		}

		public Task<IDrawingAggregate> GetDrawingFromIdAsync(string drawingId)
		{
			// A null id throws here, before any realm work is scheduled.
			drawingId.AssertNotNull(nameof(drawingId));
			return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync<IDrawingAggregate>(realm =>
				{
					// The drawing and its set share one conversion context.
					using (var conversionContext = ConversionContext.CreateNew())
					{
						var realmDrawing = realm.Find<RealmDrawing>(drawingId);
						var drawing = this.ConvertAndResolveRealmEntity(realmDrawing, _drawingEntityConverter, conversionContext);
						// The set is optional here and stays null when the drawing has none.
						IDrawingSet drawingSet = realmDrawing.DrawingSet == null ? null : this.ConvertAndResolveRealmEntity(realmDrawing.DrawingSet, _drawingSetEntityConverter, conversionContext);

						return new DrawingAggregate(drawing, drawingSet);
					}
				});
		}

		public IObservable<IEnumerable<IDrawingDrillDownAggregate>> ObserveDrillDowns(IDrawing drawing, TimeSpan? throttling = null)
		{
			// Defer postpones subscribing to the children observer until someone subscribes, and
			// repeats that setup for each subscriber.
			return Observable.Defer(() =>
			{
				// Only the fact that a change happened matters, so each notification becomes Unit.
				var drillDownAdded = _drillDownChildrenObserver.ObserveChildrenOf(drawing).Select(_ => Unit.Default);

				// With throttling, a burst of notifications produces one query after a quiet
				// period; for example, five changes within a 500 ms window trigger a single
				// reload.
				if (throttling != null)
					drillDownAdded = drillDownAdded.Throttle(throttling.Value);

				// StartWith makes the first list arrive immediately. Each signal starts a new
				// realm query, and Switch drops the result of an older query once a newer signal
				// arrives, so a stale list cannot follow a fresh one.
				return drillDownAdded.StartWith(Unit.Default).Select(_ => CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
				{
					using (ConversionContext.CreateNew())
					{
						// ToList loads the matching rows before conversion runs.
						var realmDrillDowns = realm.All<RealmDrillDown>().Where(d => d.DrawingId == drawing.Id).ToList();
						// This conversion receives null as its context; the other methods pass the
						// one they created.
						var drillDowns = this.BulkConvertAndResolveRealmEntities(realmDrillDowns, _drillDownEntityConverter, null);

						// The aggregates reuse the drawing passed in rather than converting it
						// again.
						return drillDowns.Select(d => new DrawingDrillDownAggregate(drawing, d)).ToList() as IEnumerable<IDrawingDrillDownAggregate>;
					}

				}).ToObservable()).Switch();
			});
		}

		public IObservable<IEnumerable<IDrawingIssueAggregate>> ObserveIssues(IDrawing drawing, TimeSpan? throttling = null)
		{
			return Observable.Defer(() =>
			{
				// A new issue and a new issue status history entry both trigger a reload, since
				// either can change what is shown.
				var aggregates = _issueChildrenObserver.ObserveChildrenOf(drawing).Select(_ => Unit.Default)
					.Merge(_issueStatusHistoryChildrenObserver.ObserveChildrenOf(drawing).Select(_ => Unit.Default));

				if (throttling != null)
					aggregates = aggregates.Throttle(throttling.Value);

				// Select yields tasks directly here; Rx's Switch over IObservable<Task<T>> still
				// keeps only the newest query.
				return aggregates.StartWith(Unit.Default).Select(_ => CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
				{
					using (var conversionContext = ConversionContext.CreateNew())
					{
						// Issues without a location are skipped, because each aggregate needs a
						// converted location.
						var realmIssues = realm.All<RealmIssue>().Where(d => d.DrawingId == drawing.Id).ToList().Where(i => i.Location != null).Select(i =>
							{
								var issueLocation = this.ConvertAndResolveRealmEntity(i.Location, _locationEntityConverter, conversionContext);
								var issue = this.ConvertAndResolveRealmEntity(i, _issueEntityConverter, conversionContext);
								// The evaluator picks the status history entry that counts as
								// current, and its IssueStatus is converted.
								var latestIssueStatusHistory = _realmIssueStatusEvaluator.EvaluateStatus(i);
								var latestIssueStatus = this.ConvertAndResolveRealmEntity(latestIssueStatusHistory.IssueStatus, _issueStatusEntityConverter, conversionContext);

								return new DrawingIssueAggregate(drawing, issueLocation, issue, latestIssueStatus);
							});

						// ToList forces the lazy Select to run before the using block disposes the
						// conversion context.
						return realmIssues.ToList() as IEnumerable<IDrawingIssueAggregate>;
					}

				})).Switch();
			});
		}

		public IObservable<IEnumerable<IDrawingLocationAggregate>> ObserveLocations(IDrawing drawing, TimeSpan? throttling = null)
		{
			return Observable.Defer(() =>
			{
				var locationsAdded = _locationChildrenObserver.ObserveChildrenOf(drawing).Select(_ => Unit.Default);

				if (throttling != null)
					locationsAdded = locationsAdded.Throttle(throttling.Value);
			
				return locationsAdded.StartWith(Unit.Default).Select(_ => CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
				{
					using (var conversionContext = ConversionContext.CreateNew())
					{
						var realmLocations = realm.All<RealmLocation>().Where(d => d.DrawingId == drawing.Id).ToList();

						var locations = realmLocations.Select(l =>
						{
							var location = this.ConvertAndResolveRealmEntity(l, _locationEntityConverter, conversionContext);
							// The drawing is converted again from the location's own Drawing link
							// with the shared context, rather than reusing the parameter.
							return new DrawingLocationAggregate(this.ConvertAndResolveRealmEntity(l.Drawing, _drawingEntityConverter, conversionContext), location);
						});

						// ToList makes every conversion happen while the context is still open.
						return locations.ToList() as IEnumerable<IDrawingLocationAggregate>;
					}
				}).ToObservable()).Switch();
			});
		}

		public IObservable<IEnumerable<IDrawingProcessAggregate>> ObserveProcesses(IDrawing drawing, TimeSpan? throttling = null)
		{

			return Observable.Defer(() =>
			{
				// Changes to processes and to form status histories both trigger a reload.
				var processesChanged = _processChildrenObserver.ObserveChildrenOf(drawing).Select(_ => Unit.Default)
					.Merge(_formStatusHistoryChildrenObserver.ObserveChildrenOf(drawing).Select(_ => Unit.Default));

				if (throttling != null)
					processesChanged = processesChanged.Throttle(throttling.Value);

				return processesChanged.StartWith(Unit.Default).Select(_ => CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
				{
					using (var conversionContext = ConversionContext.CreateNew())
					{
						var realmProcesses = realm.All<RealmProcess>().Where(d => d.DrawingId == drawing.Id).ToList().Where(p => p.Location != null).Select(p =>
							{
								var processLocation = this.ConvertAndResolveRealmEntity(p.Location, _locationEntityConverter, conversionContext);
								var process = this.ConvertAndResolveRealmEntity(p, _processEntityConverter, conversionContext);

								// The evaluator returns the form status history and the
								// significant form that decide the process's displayed status.
								var realmProcessStatus = _realmProcessStatusEvaluator.EvaluateStatus(p);
								IProcessVirtualStatus processVirtualStatus = null;
								// A virtual status is built only when a form status exists;
								// otherwise the aggregate carries null. The significant form is
								// optional even then.
								if (realmProcessStatus.FormStatusHistory?.FormStatus != null)
								{
									var formStatus = this.ConvertAndResolveRealmEntity(realmProcessStatus.FormStatusHistory.FormStatus, _formStatusEntityConverter, conversionContext);
									var significantForm = realmProcessStatus.SignificantForm == null ? null : this.ConvertAndResolveRealmEntity(realmProcessStatus.SignificantForm, _formEntityConverter, conversionContext);
									processVirtualStatus = new ProcessVirtualStatus(formStatus, significantForm);
								}

								return new DrawingProcessAggregate(drawing, processLocation, process, processVirtualStatus);
							});

						// Materialized inside the using block so the conversions finish before the
						// context is disposed.
						return realmProcesses.ToList() as IEnumerable<IDrawingProcessAggregate>;
					}
				})).Switch();
			});
		}

		
#region private

		private IEnumerable<IDrawingAggregate> GetAllDrawings(Realm realm)
		{
			// All drawings are loaded first, and each is then converted with its drawing set.
			var realmDrawings = realm.All<RealmDrawing>().ToList();

			// ToList runs the projection before the context is disposed.
			using (var conversionContext = ConversionContext.CreateNew())
				return realmDrawings.Select(p =>
				{
					var drawing = this.ConvertAndResolveRealmEntity(p, _drawingEntityConverter, conversionContext);
					var drawingSet = this.ConvertAndResolveRealmEntity(p.DrawingSet, _drawingSetEntityConverter, conversionContext);

					return new DrawingAggregate(drawing, drawingSet) as IDrawingAggregate;
				}).ToList();


		}

		private List<IUnresolvedEntity<IDrawingSet>> GetAllDrawingSets(Realm realm)
		{
			// Returns unresolved entities. Resolving them is left to GetAllDrawingSetsAsync after
			// the realm callback returns.
			var realmDrawingSets = realm.All<RealmDrawingSet>().ToList();

			using (var conversionContext = ConversionContext.CreateNew())
				return realmDrawingSets.Select(d =>
				{
					return _drawingSetEntityConverter.Convert(d, conversionContext);

				}).ToList();


		}

		private IUnresolvedEntity<IDrawing> GetMainDrawing(Realm realm)
		{

			// Takes a drawing flagged IsDefault; if several are flagged, the first one the query
			// returns wins.
			var mainDrawing = realm.All<RealmDrawing>().Where(d => d.IsDefault).FirstOrDefault();

			// if no main drawing, get first drawing
			if (mainDrawing == null)
			{
				// The ordering is done in memory after ToList, and the lowest Sort wins; with Sort
				// values 3, 1 and 2, the drawing with 1 is chosen.
				mainDrawing = realm.All<RealmDrawing>().ToList().OrderBy(d => d.Sort).FirstOrDefault();
			}

			// Reached only when the realm holds no drawings.
			if (mainDrawing == null)
				return null;

			// Convert returns an unresolved entity, which GetMainDrawingAsync resolves outside the
			// realm callback.
			using (var conversionContext = ConversionContext.CreateNew())
				return _drawingEntityConverter.Convert(mainDrawing, conversionContext);

		}
#endregion

	}
}
