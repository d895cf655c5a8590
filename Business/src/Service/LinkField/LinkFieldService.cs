/*
 * Builds live sets of the issue, process and document ids that link fields point to, for one
 * issue, one form, or one process, and finds the issues and forms whose link fields point at a
 * given issue or process. Each per-entity aggregation seeds a cache keyed by field template id
 * from a realm query of the latest history per template. A children observer keeps that cache
 * current, and the result is exposed as a DisposableObservable that owns the subscriptions. The
 * process aggregation calls the form aggregation for each of the process's forms and merges their
 * latest results. Link references are read from the projection realm, resolved into entities in
 * the project realm, and queried again whenever the projection changes. A separate check scans the
 * raw JSON metadata of form and issue field histories for an id.
 */
using Autofac;
using Business.Extension;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using DynamicData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EntitySynchronizer.Contract.Observer;
using System.Reactive.Subjects;
using System.Reactive;
using Realms;
using System.Reactive.Disposables;
using Data.RealmDatabase.Model.Projection;
using Data.RealmDatabase.Query;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.Issue.Field.MetaData;
using Common.Extension;
using Common.Collection;
using Common.Contract.Converter;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Context.Project;
using Business.Contract.Service.LinkField;

namespace Business.Service.LinkField
{
	/// <summary>
	/// Holds only injected dependencies. Each call builds its own caches, subjects and disposables,
	/// so separate calls share no state.
	/// </summary>
	internal class LinkFieldService : ILinkFieldService
	{
		private readonly Contract.Manager.IBusinessContextManager _businessContextManager;
		private readonly IProjectContextProvider _projectContextProvider;
		/// <summary>
		/// Converters turn realm objects into contract models. Each realm call creates one
		/// ConversionContext, passes it to every conversion, and gets results through ResolveAsync.
		/// </summary>
		private readonly IEntityConverter<Data.RealmDatabase.Model.Drawing.RealmDrawing, Contract.Model.Drawing.IDrawing> _drawingEntityConverter;
		private readonly IEntityConverter<Data.RealmDatabase.Model.Location.RealmLocation, Contract.Model.Location.ILocation> _locationEntityConverter;
		private readonly IEntityConverter<Data.RealmDatabase.Model.Issue.RealmIssueFieldHistory, Contract.Model.Issue.Field.IIssueFieldHistory> _issueFieldHistoryEntityConverter;
		private readonly IEntityConverter<Data.RealmDatabase.Model.Issue.RealmIssue, Contract.Model.Issue.IIssue> _issueEntityConverter;
		private readonly IEntityConverter<Data.RealmDatabase.Model.Issue.RealmIssueFieldTemplate, Contract.Model.Issue.Field.IIssueFieldTemplate> _issueFieldTemplateEntityConverter;
		/// <summary>
		/// Children observers emit Added and Removed actions for the histories under a parent
		/// entity. The aggregation methods feed these actions into their caches.
		/// </summary>
		private readonly IChildrenObserver<Contract.Model.Issue.Field.IIssueFieldHistory> _issueFieldHistoryChildrenObserver;
		private readonly Contract.Service.Form.IFormService _formService;
		private readonly IEntityConverter<Data.RealmDatabase.Model.Form.Field.RealmFormFieldHistory, Contract.Model.Form.Field.IFormFieldHistory> _formFieldHistoryEntityConverter;
		private readonly IEntityConverter<Data.RealmDatabase.Model.Form.RealmForm, Contract.Model.Form.IForm> _formEntityConverter;
		private readonly IEntityConverter<Data.RealmDatabase.Model.Form.Field.RealmFormFieldTemplate, Contract.Model.Form.Field.IFormFieldTemplate> _formFieldTemplateEntityConverter;
		private readonly IEntityConverter<Data.RealmDatabase.Model.Process.RealmProcess, Contract.Model.Process.IProcess> _processEntityConverter;
		private readonly IChildrenObserver<Contract.Model.Form.Field.IFormFieldHistory> _formFieldHistoryChildrenObserver;
		private readonly IEnumConverter<Contract.Model.ItemType> _itemTypeConverter;

		/// <summary>
		/// Takes one converter for each realm type it reads, plus the manager and provider used to
		/// reach the project realms.
		/// </summary>
		public LinkFieldService(
			Contract.Manager.IBusinessContextManager businessContextManager,
			IProjectContextProvider projectContextProvider,
			IEntityConverter<Data.RealmDatabase.Model.Drawing.RealmDrawing, Contract.Model.Drawing.IDrawing> drawingEntityConverter,
			IEntityConverter<Data.RealmDatabase.Model.Location.RealmLocation, Contract.Model.Location.ILocation> locationEntityConverter,
			IEntityConverter<Data.RealmDatabase.Model.Issue.RealmIssueFieldHistory, Contract.Model.Issue.Field.IIssueFieldHistory> issueFieldHistoryEntityConverter,
			IEntityConverter<Data.RealmDatabase.Model.Issue.RealmIssue, Contract.Model.Issue.IIssue> issueEntityConverter,
			IEntityConverter<Data.RealmDatabase.Model.Issue.RealmIssueFieldTemplate, Contract.Model.Issue.Field.IIssueFieldTemplate> issueFieldTemplateEntityConverter,
			IChildrenObserver<Contract.Model.Issue.Field.IIssueFieldHistory> issueFieldHistoryChildrenObserver,
			Contract.Service.Form.IFormService formService,
			IEntityConverter<Data.RealmDatabase.Model.Form.Field.RealmFormFieldHistory, Contract.Model.Form.Field.IFormFieldHistory> formFieldHistoryEntityConverter,
			IEntityConverter<Data.RealmDatabase.Model.Form.RealmForm, Contract.Model.Form.IForm> formEntityConverter,
			IEntityConverter<Data.RealmDatabase.Model.Form.Field.RealmFormFieldTemplate, Contract.Model.Form.Field.IFormFieldTemplate> formFieldTemplateEntityConverter,
			IChildrenObserver<Contract.Model.Form.Field.IFormFieldHistory> formFieldHistoryChildrenObserver,
			IEntityConverter<Data.RealmDatabase.Model.Process.RealmProcess, Contract.Model.Process.IProcess> processEntityConverter,
			IEnumConverter<Contract.Model.ItemType> itemTypeConverter)
		{
			businessContextManager.AssertNotNull(nameof(businessContextManager));
			projectContextProvider.AssertNotNull(nameof(projectContextProvider));
			drawingEntityConverter.AssertNotNull(nameof(drawingEntityConverter));
			locationEntityConverter.AssertNotNull(nameof(locationEntityConverter));
			issueFieldHistoryEntityConverter.AssertNotNull(nameof(issueFieldHistoryEntityConverter));
			issueFieldHistoryChildrenObserver.AssertNotNull(nameof(issueFieldHistoryChildrenObserver));
			formService.AssertNotNull(nameof(formService));
			formFieldHistoryEntityConverter.AssertNotNull(nameof(formFieldHistoryEntityConverter));
			formEntityConverter.AssertNotNull(nameof(formEntityConverter));
			formFieldHistoryEntityConverter.AssertNotNull(nameof(formFieldHistoryEntityConverter));
			formFieldTemplateEntityConverter.AssertNotNull(nameof(formFieldTemplateEntityConverter));
			processEntityConverter.AssertNotNull(nameof(processEntityConverter));
			itemTypeConverter.AssertNotNull(nameof(itemTypeConverter));

			_businessContextManager = businessContextManager;
			_projectContextProvider = projectContextProvider;
			_drawingEntityConverter = drawingEntityConverter;
			_locationEntityConverter = locationEntityConverter;
			_issueFieldHistoryEntityConverter = issueFieldHistoryEntityConverter;
			_issueEntityConverter = issueEntityConverter;
			_issueFieldTemplateEntityConverter = issueFieldTemplateEntityConverter;
			_issueFieldHistoryChildrenObserver = issueFieldHistoryChildrenObserver;
			_formService = formService;
			_formFieldHistoryEntityConverter = formFieldHistoryEntityConverter;
			_formEntityConverter = formEntityConverter;
			_formFieldTemplateEntityConverter = formFieldTemplateEntityConverter;
			_formFieldHistoryChildrenObserver = formFieldHistoryChildrenObserver;
			_processEntityConverter = processEntityConverter;
			_itemTypeConverter = itemTypeConverter;
		}

		/// <summary>
		/// The out observable can be used as soon as this returns. It emits an empty aggregate
		/// first, then a new aggregate on every cache change. The returned task tracks only the
		/// initial realm load and its merge into the cache.
		/// </summary>
		public Task GetAggregatedLinkAsync(
			Contract.Model.Issue.IIssue issue,
			out Common.Collection.DisposableObservable<Contract.Service.LinkField.IAggregatedLink> aggObservable)
		{
			var disposables = new CompositeDisposable();
			// One entry per link field template; a later history for the same template replaces
			// the earlier one, so older values never add to the result.
			var fieldHistories = new SourceCache<Contract.Model.Issue.Field.IIssueFieldHistory, string>(h => h.IssueFieldTemplate.Id);
			// Live changes start flowing before the initial load finishes, so the cache can fill
			// from either source in any order.
			_issueFieldHistoryChildrenObserver
			.ObserveChildrenOf(issue)
			.Where(x => x.Entity.IssueFieldTemplate.ContentType == Contract.Model.Issue.Field.IssueFieldTemplateContentType.Link)
			.Subscribe(x =>
			{
				// The cache is keyed by template id. A Removed event drops that template's entry
				// whichever history is stored, an Added event replaces it, and any other action is
				// ignored.
				var key = x.Entity.IssueFieldTemplate.Id;

				if (x.Action == DependencyAction.Removed)
					fieldHistories.RemoveKey(key);
				else if (x.Action == DependencyAction.Added)
					fieldHistories.AddOrUpdate(x.Entity);
			})
			.DisposeWith(disposables);

			// The observable owns the subscriptions in disposables; disposing it stops the live
			// updates and releases the cache feed.
			aggObservable = new DisposableObservable<Contract.Service.LinkField.IAggregatedLink>(
				fieldHistories
				.Connect()
				.StartWithEmpty()
				.ToCollection()
				.Select(c =>
				{
					// The sets are rebuilt for every cache snapshot, so each aggregate reflects
					// the whole current cache rather than only the latest change.
					var allIssueIds = new HashSet<string>();
					var allProcessIds = new HashSet<string>();
					var allDocumentIds = new HashSet<string>();

					// Histories whose metadata is not link metadata are skipped; null id lists
					// count as empty.
					foreach (var metaData in c.Select(x => x.MetaData).Where(x => x is ILinkIssueFieldHistoryMetaData).Cast<ILinkIssueFieldHistoryMetaData>())
					{
						foreach (var issueId in metaData.IssueIds ?? Enumerable.Empty<string>())
							allIssueIds.Add(issueId);

						foreach (var processId in metaData.ProcessIds ?? Enumerable.Empty<string>())
							allProcessIds.Add(processId);

						foreach (var documentId in metaData.DocumentIds ?? Enumerable.Empty<string>())
							allDocumentIds.Add(documentId);
					}

					// Ids are de-duplicated across fields. For example, fields holding issues {a,
					// b} and {b, c} give IssueIds [a, b, c].
					return new AggregatedLink()
					{
						IssueIds = allIssueIds.ToList(),
						ProcessIds = allProcessIds.ToList(),
						DocumentIds = allDocumentIds.ToList()
					};
				}),
				disposables);

			// The conversions are blocked on inside the realm callback so that ctx stays open
			// until every conversion has resolved. For example, with histories received at 09:00
			// and 10:00 for one template, only the 10:00 one is converted.
			return _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService
			.ExecuteInRealmThreadAsync(realm =>
			{
				// One conversion context is shared by every history converted in this batch and is
				// disposed after they all complete.
				using (var ctx = ConversionContext.CreateNew())
				{
					// Only the newest history per link template counts: grouped by template,
					// newest received date first, and a history not yet received (null) sorts as
					// newest of all; created date breaks ties.
					return Task.WhenAll(new ExtendedRealmQuery<Data.RealmDatabase.Model.Issue.RealmIssueFieldHistory>(realm)
					.Where(c => c.IssueId == issue.Id && c.IssueFieldTemplate.FieldType == "Link")
					.ToList()
					.GroupBy(h => h.IssueFieldTemplateId)
					.Select(g => g.OrderByDescending(x => x.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(x => x.CreatedDate).FirstOrDefault())
					.ToList()
					.Select(c => _issueFieldHistoryEntityConverter.Convert(c, ctx).ResolveAsync())).GetAwaiter().GetResult();
				}
			})
			.ContinueWith(t =>
			{
				// A faulted load is rethrown so the returned task faults too; the cache keeps only
				// what the live observer has pushed so far.
				if (t.IsFaulted) throw t.Exception;

				// The initial load and the live observer write to the same cache keyed by template
				// id, so whichever arrives last wins for that template.
				fieldHistories.Edit(c => c.AddOrUpdate(t.Result.Where(h => h.IssueFieldTemplate.ContentType == Contract.Model.Issue.Field.IssueFieldTemplateContentType.Link)));
			});
		}

		/// <summary>
		/// Merges the aggregates of the process's forms. Each form list becomes a change set keyed
		/// by form id, each form gets its own form-level aggregate, and the latest aggregates of
		/// all current forms are combined into one.
		/// </summary>
		public Task GetAggregatedLinkAsync(
			Contract.Model.Process.IProcess process,
			out DisposableObservable<Contract.Service.LinkField.IAggregatedLink> aggObservable)
		{
			var disposables = new CompositeDisposable();
			// The task and the aggregate pipeline each subscribe to this form stream separately.
			var forms = _formService.ObserveForms(process);
			// The returned task completes with the first form list, not when every form's links
			// have loaded.
			var task = forms.FirstAsync().ToTask();

			// CombineLatest over an empty list would never emit, so an empty form set maps to an
			// empty list and yields an aggregate with no ids. Switch drops the previous form set's
			// combination when the set changes. Catch turns any error into a stream that stays
			// silent, and Replay(1).RefCount gives late subscribers the last aggregate.
			aggObservable = new DisposableObservable<Contract.Service.LinkField.IAggregatedLink>(
				forms
				.ToObservableChangeSet(f => f.Id)
				.Transform(f =>
				{
					// The per-form load task is not awaited; the form's observable starts empty
					// and fills in when its histories load.
					GetAggregatedLinkAsync(f, out var o);
					// A form's observable is also disposed by DisposeMany below when that form
					// leaves or is replaced in the change set.
					return o.DisposeWith(disposables);
				})
				.DisposeMany()
				.ToCollection()
				.Select(c => c.Count == 0
					? Observable.Return<IList<Contract.Service.LinkField.IAggregatedLink>>(new List<Contract.Service.LinkField.IAggregatedLink>())
					: c.CombineLatest())
				.Switch()
				.Select(c =>
				{
					// Ids shared between forms are merged. For example, a process id linked from
					// two forms appears once.
					var allIssueIds = new HashSet<string>();
					var allProcessIds = new HashSet<string>();
					var allDocumentIds = new HashSet<string>();

					// Unlike the history metadata, these lists come from AggregatedLink built with
					// ToList, so they are never null here.
					foreach (var agg in c)
					{
						foreach (var issueId in agg.IssueIds)
							allIssueIds.Add(issueId);

						foreach (var processId in agg.ProcessIds)
							allProcessIds.Add(processId);

						foreach (var documentId in agg.DocumentIds)
							allDocumentIds.Add(documentId);
					}

					return new AggregatedLink()
					{
						IssueIds = allIssueIds.ToList(),
						ProcessIds = allProcessIds.ToList(),
						DocumentIds = allDocumentIds.ToList()
					};
				})
				.Catch<Contract.Service.LinkField.IAggregatedLink, Exception>(e => Observable.Never<Contract.Service.LinkField.IAggregatedLink>())
				.Replay(1).RefCount(),
				disposables);

			return task;
		}

		/// <summary>
		/// The mutable lists are set once when built; consumers see them only through the read-only
		/// interface.
		/// </summary>
		private class AggregatedLink : Contract.Service.LinkField.IAggregatedLink
		{
			/// <summary>
			/// The explicit interface members return the very list instances that the setters
			/// assigned.
			/// </summary>
			public List<string> IssueIds { get; set; } = new List<string>();
			IReadOnlyList<string> Contract.Service.LinkField.IAggregatedLink.IssueIds => IssueIds;

			public List<string> ProcessIds { get; set; } = new List<string>();
			IReadOnlyList<string> Contract.Service.LinkField.IAggregatedLink.ProcessIds => ProcessIds;

			public List<string> DocumentIds { get; set; } = new List<string>();
			IReadOnlyList<string> Contract.Service.LinkField.IAggregatedLink.DocumentIds => DocumentIds;
		}

		/// <summary>
		/// Works like the issue overload but over form field histories and
		/// ILinkFieldHistoryMetaData. Its stream is shared through Replay(1).RefCount, so the
		/// process overload's CombineLatest gets the latest aggregate at once instead of re-running
		/// the Select.
		/// </summary>
		public Task GetAggregatedLinkAsync(
			Contract.Model.Form.IForm form,
			out DisposableObservable<Contract.Service.LinkField.IAggregatedLink> aggObservable)
		{
			var disposables = new CompositeDisposable();
			// Holds one entry per form field template. A newer history for a template replaces the
			// older one.
			var fieldHistories = new SourceCache<Contract.Model.Form.Field.IFormFieldHistory, string>(h => h.FormFieldTemplate.Id);
			_formFieldHistoryChildrenObserver
			.ObserveChildrenOf(form)
			.Where(x => x.Entity.FormFieldTemplate.ContentType == Contract.Model.Form.Field.FormFieldTemplateContentType.Link)
			.Subscribe(x =>
			{
				var key = x.Entity.FormFieldTemplate.Id;

				if (x.Action == DependencyAction.Removed)
					fieldHistories.RemoveKey(key);
				else if (x.Action == DependencyAction.Added)
					fieldHistories.AddOrUpdate(x.Entity);
			})
			.DisposeWith(disposables);

			aggObservable = new DisposableObservable<Contract.Service.LinkField.IAggregatedLink>(
				fieldHistories
				.Connect()
				.StartWithEmpty()
				.ToCollection()
				.Select(c =>
				{
					var allIssueIds = new HashSet<string>();
					var allProcessIds = new HashSet<string>();
					var allDocumentIds = new HashSet<string>();

					// Metadata of any other type adds no ids, and null id lists count as empty.
					foreach (var metaData in c.Select(x => x.MetaData).Where(x => x is ILinkFieldHistoryMetaData).Cast<ILinkFieldHistoryMetaData>())
					{
						foreach (var issueId in metaData.IssueIds ?? Enumerable.Empty<string>())
							allIssueIds.Add(issueId);

						foreach (var processId in metaData.ProcessIds ?? Enumerable.Empty<string>())
							allProcessIds.Add(processId);

						foreach (var documentId in metaData.DocumentIds ?? Enumerable.Empty<string>())
							allDocumentIds.Add(documentId);
					}

					return new AggregatedLink()
					{
						IssueIds = allIssueIds.ToList(),
						ProcessIds = allProcessIds.ToList(),
						DocumentIds = allDocumentIds.ToList()
					};
				}).Replay(1).RefCount(),
				disposables);

			// Same latest-per-template query as for issues, filtered by FormId. A history with no
			// received date still sorts as newest.
			return _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService
			.ExecuteInRealmThreadAsync(realm =>
			{
				using (var ctx = ConversionContext.CreateNew())
				{
					return Task.WhenAll(new ExtendedRealmQuery<Data.RealmDatabase.Model.Form.Field.RealmFormFieldHistory>(realm)
					.Where(c => c.FormId == form.Id && c.FormFieldTemplate.FieldType == "Link")
					.ToList()
					.GroupBy(h => h.FormFieldTemplateId)
					.Select(g => g.OrderByDescending(x => x.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(x => x.CreatedDate).FirstOrDefault())
					.ToList()
					.Select(c => _formFieldHistoryEntityConverter.Convert(c, ctx).ResolveAsync())).GetAwaiter().GetResult();
				}
			})
			.ContinueWith(t =>
			{
				if (t.IsFaulted) throw t.Exception;

				// Results are filtered again by the contract content type after conversion,
				// because the query matched on the realm FieldType string.
				fieldHistories.Edit(c => c.AddOrUpdate(t.Result.Where(h => h.FormFieldTemplate.ContentType == Contract.Model.Form.Field.FormFieldTemplateContentType.Link)));
			});
		}

		/// <summary>
		/// Pairs a form id with one of that form's field histories.
		/// </summary>
		private class FormFieldHistoryWrapper
		{
			public string FormId { get; set; }

			public Contract.Model.Form.Field.IFormFieldHistory FormFieldHistory { get; set; }
		}

		/// <summary>
		/// Finds the items whose link fields point at this issue.
		/// </summary>
		public IObservable<IEnumerable<Contract.Service.LinkField.ILinkReference>> GetLinkReferences(Contract.Model.Issue.IIssue issue)
		{
			return GetLinkReferences(Contract.Model.ItemType.Issue, issue.Id);
		}

		public IObservable<IEnumerable<Contract.Service.LinkField.ILinkReference>> GetLinkReferences(Contract.Model.Process.IProcess process)
		{
			return GetLinkReferences(Contract.Model.ItemType.Process, process.Id);
		}

		/// <summary>
		/// The item types are converted once with the injected converter, so comparisons use the
		/// same strings that the projection rows store.
		/// </summary>
		private IObservable<IEnumerable<Contract.Service.LinkField.ILinkReference>> GetLinkReferences(Contract.Model.ItemType itemType, string itemId)
		{
			var itemTypeAsString = _itemTypeConverter.ToString(itemType);
			var issueItemType = _itemTypeConverter.ToString(Contract.Model.ItemType.Issue);
			var formItemType = _itemTypeConverter.ToString(Contract.Model.ItemType.Form);
			var processItemType = _itemTypeConverter.ToString(Contract.Model.ItemType.Process);

			// Each subscriber gets its own subject, realm subscription and query loop, so nothing
			// is shared between subscribers.
			return Observable.Create<IEnumerable<Contract.Service.LinkField.ILinkReference>>(observer =>
			{
				var subject = new Subject<Unit>();
				var disposables = new CompositeDisposable();
				var realmSubscriptionSerialDisposable = new SerialDisposable().DisposeWith(disposables);

				// Every projection change pings the subject; the 200 ms throttle folds bursts into
				// one requery, and StartWith runs the first query at once.
				subject.Throttle(TimeSpan.FromMilliseconds(200)).StartWith(Unit.Default).Select(_ => Task.Run(async () =>
				{
					// Each run is a task. Switch below publishes only the latest run's result, so
					// a slow earlier query cannot overwrite a newer one.
					var projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);

					// The projection realm holds the reference rows. The filter keeps only rows
					// whose linked item is this item, matched on type string and id.
					var realmLinkReferences = await projectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(realm =>
					{
						// Swapping the serial disposable drops the previous realm notification
						// subscription, so each requery leaves only one active.
						realmSubscriptionSerialDisposable.Disposable = realm.All<RealmLinkReferenceProjection>()
						.SubscribeForNotifications((s, c) => subject.OnNext(Unit.Default));

						// Results are frozen so they can be read on the second realm thread after
						// this one returns.
						return realm.All<RealmLinkReferenceProjection>().Where(r => r.LinkedItemType == itemTypeAsString && r.LinkedItemId == itemId).ToList()
						.Select(r => r.Freeze())
						.ToList();
					});

					// With no references the second realm is not opened.
					if (!realmLinkReferences.Any())
						return Enumerable.Empty<Contract.Service.LinkField.ILinkReference>();

					return await projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
					{
						// Only references whose parent is an issue or a form produce entries. Rows
						// with any other parent type are left out.
						var linkReferences = new List<Contract.Service.LinkField.ILinkReference>();

						using (var ctx = ConversionContext.CreateNew())
						{
							// Issue parents take drawing, location and subcategory from the issue
							// itself.
							foreach (var r in realmLinkReferences.Where(r => r.ParentItemType == issueItemType))
							{
								// Both lookups are by primary key. The conversions resolve
								// synchronously through .Result on this realm thread.
								var parentItem = realm.Get<Data.RealmDatabase.Model.Issue.RealmIssue>(r.ParentItemId);
								var parentFieldTemplate = realm.Get<Data.RealmDatabase.Model.Issue.RealmIssueFieldTemplate>(r.ParentFieldTemplateId);
								var issue = _issueEntityConverter.Convert(parentItem, ctx).ResolveAsync().Result;
								var fieldTemplate = _issueFieldTemplateEntityConverter.Convert(parentFieldTemplate, ctx).ResolveAsync().Result;
								// Drawing and location stay null when the issue has none.
								Contract.Model.Drawing.IDrawing drawing = null;
								Contract.Model.Location.ILocation location = null;

								if (parentItem.Drawing != null)
									drawing = _drawingEntityConverter.Convert(parentItem.Drawing, ctx).ResolveAsync().Result;

								if (parentItem.Location != null)
									location = _locationEntityConverter.Convert(parentItem.Location, ctx).ResolveAsync().Result;

								linkReferences.Add(new IssueLinkReference()
								{
									Drawing = drawing,
									Location = location,
									ParentFieldTemplate = fieldTemplate,
									ParentItem = issue,
									ParentItemSubcategory = issue.IssueTemplate.Subcategory,
									ReferenceCreatedDate = r.ReferenceCreatedDate,
									ReferenceReceivedDate = r.ReferenceReceivedDate
								});
							}

							// Form parents take drawing, location and subcategory from the form's
							// process, not from the form.
							foreach (var r in realmLinkReferences.Where(r => r.ParentItemType == formItemType))
							{
								var parentItem = realm.Get<Data.RealmDatabase.Model.Form.RealmForm>(r.ParentItemId);
								// The form's process supplies the drawing, the location and the
								// subcategory for this reference.
								var parentProcess = parentItem.Process;
								var parentFieldTemplate = realm.Get<Data.RealmDatabase.Model.Form.Field.RealmFormFieldTemplate>(r.ParentFieldTemplateId);
								var form = _formEntityConverter.Convert(parentItem, ctx).ResolveAsync().Result;
								var fieldTemplate = _formFieldTemplateEntityConverter.Convert(parentFieldTemplate, ctx).ResolveAsync().Result;
								var process = _processEntityConverter.Convert(parentProcess, ctx).ResolveAsync().Result;
								Contract.Model.Drawing.IDrawing drawing = null;
								Contract.Model.Location.ILocation location = null;

								if (parentProcess.Drawing != null)
									drawing = _drawingEntityConverter.Convert(parentProcess.Drawing, ctx).ResolveAsync().Result;

								if (parentProcess.Location != null)
									location = _locationEntityConverter.Convert(parentProcess.Location, ctx).ResolveAsync().Result;

								linkReferences.Add(new FormLinkReference()
								{
									Drawing = drawing,
									Location = location,
									ParentFieldTemplate = fieldTemplate,
									ParentItem = form,
									Process = process,
									ParentItemSubcategory = process.ProcessTemplate.Subcategory,
									ReferenceCreatedDate = r.ReferenceCreatedDate,
									ReferenceReceivedDate = r.ReferenceReceivedDate
								});
							}
						}

						// Issue references come first, then form references, each group in the
						// order of the projection results.
						return linkReferences;
					});
				})).Switch().Subscribe(observer).DisposeWith(disposables);

				// Disposing the subscription also ends the realm notification subscription.
				return disposables;
			});
		}

		private abstract class LinkReference<TParentItem, TParentItemFieldTemplate> : Contract.Service.LinkField.ILinkReference<TParentItem, TParentItemFieldTemplate> where TParentItem : Contract.Model.IEntity where TParentItemFieldTemplate : Contract.Model.IEntity
		{
			/// <summary>
			/// The id is the parent item's id, so two references from the same parent share an Id.
			/// </summary>
			public string Id => ParentItem.Id;

			public Contract.Model.Drawing.IDrawing Drawing { get; set; }

			public Contract.Model.Location.ILocation Location { get; set; }

			public DateTimeOffset ReferenceCreatedDate { get; set; }

			/// <summary>
			/// The received date is nullable, unlike the created date, and is copied straight from
			/// the projection row.
			/// </summary>
			public DateTimeOffset? ReferenceReceivedDate { get; set; }

			public Contract.Model.Category.ISubcategory ParentItemSubcategory { get; set; }

			public TParentItem ParentItem { get; set; }

			public TParentItemFieldTemplate ParentFieldTemplate { get; set; }
		}

		private class IssueLinkReference : LinkReference<Contract.Model.Issue.IIssue, Contract.Model.Issue.Field.IIssueFieldTemplate>, Contract.Service.LinkField.IIssueLinkReference
		{
		}

		private class FormLinkReference : LinkReference<Contract.Model.Form.IForm, Contract.Model.Form.Field.IFormFieldTemplate>, Contract.Service.LinkField.IFormLinkReference
		{
			/// <summary>
			/// Set from the form's process, which is also the source of ParentItemSubcategory.
			/// </summary>
			public Contract.Model.Process.IProcess Process { get; set; }
		}

		/// <summary>
		/// Returns whether any stored form or issue link metadata lists this issue's id under
		/// issueIds.
		/// </summary>
		public Task<bool> HasBeenReferencedByALinkAsync(Contract.Model.Issue.IIssue issue)
		{
			issue.AssertNotNull(nameof(issue));

			// The key must match the JSON property name in the stored link metadata.
			return IsReferencedByALinkAsync(issue.Id, "issueIds");
		}

		/// <summary>
		/// Checks the processIds key of the same metadata.
		/// </summary>
		public Task<bool> HasBeenReferencedByALinkAsync(Contract.Model.Process.IProcess process)
		{
			process.AssertNotNull(nameof(process));

			return IsReferencedByALinkAsync(process.Id, "processIds");
		}

		/// <summary>
		/// Forms are checked first and a match there returns without looking at issues.
		/// </summary>
		private Task<bool> IsReferencedByALinkAsync(string id, string metadataKey)
		{
			// Runs on the project realm thread and stops at the first history that matches.
			return _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService
			.ExecuteInRealmThreadAsync(realm =>
			{
				// The substring test on the raw JSON is a cheap prefilter; the parse below
				// confirms the id is in the array under the key.
				if (realm.All<Data.RealmDatabase.Model.Form.Field.RealmFormFieldHistory>().Where(c => c.Meta != null && c.Meta.Contains(id)).ToList().Any(h =>
				{
					try
					{
						dynamic json = JsonConvert.DeserializeObject(h.Meta);
						// For example, with Meta {"issueIds":["a","b"]} and the key issueIds, id b
						// matches. Id c does not match even if c appears elsewhere in the text.
						var jArray = json[metadataKey] as JArray;

						// A missing key or a value that is not an array counts as no link.
						return jArray != null && jArray.ToObject<string[]>().Contains(id);
					}
					catch (Exception)
					{
						// Metadata that cannot be parsed counts as no link instead of failing the
						// whole check.
						return false;
					}
				}))
				{
					return true;
				}

				// Reached only when no form history matched. It applies the same prefilter and
				// parse to issue field histories.
				return realm.All<Data.RealmDatabase.Model.Issue.RealmIssueFieldHistory>().Where(c => c.Meta != null && c.Meta.Contains(id)).ToList().Any(h =>
				{
					try
					{
						// Parsed as JObject here and as dynamic for forms above. Both index the
						// key the same way.
						var json = JsonConvert.DeserializeObject<JObject>(h.Meta);
						var jArray = json[metadataKey] as JArray;

						return jArray != null && jArray.ToObject<string[]>().Contains(id);
					}
					catch (Exception)
					{
						return false;
					}
				});
			});
		}
	}
}
