/*
 * Stores and observes the value history of form fields in the per-project Realm database. Reads
 * run through ExecuteInRealmThreadAsync and turn Realm records into business entities with the
 * injected converters. The observe methods query once on subscribe and query again whenever the
 * children observer reports a history change under the form. Writes happen in three steps:
 * WrapFieldHistoryInfoAsync builds unmanaged records and file delegates, the image file is
 * written, then the records are added in one Realm write, and files are removed if a step fails.
 * AddReadOnlyFormFieldHistory instead fills read-only fields from process and form data inside a
 * realm the caller supplies.
 */
using Business.Contract.Factory.Form.Field.History.MetaData;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Manager;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.Preset;
using Business.Contract.Model.Process;
using Business.Contract.Model.Resource;
using Business.Contract.Service;
using Business.Contract.Service.Form;
using Business.Contract.Service.Resource;
using Business.Extension;
using Business.Model.Entity;
using Business.Model.EntityConverter;
using Business.Model.EntityConverter.Form.Field;
using Business.Model.EntityConverter.Form.Field.MetaData;
using Business.Provider;
using Business.Resource;
using Business.Service.ErrorTracking;
using Business.Service.Project;
using Common.Contract;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.EnumConverter;
using Common.Extension;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Query;
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Listener;
using EntitySynchronizer.Contract.Observer;
using Realms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace Business.Service.Form
{
	/// <summary>
	/// Implements both the public field service and the internal interface used to seed read-only
	/// field values when a form is created inside an existing Realm write.
	/// </summary>
	internal class FormFieldService : AbstractProjectContextedService, IFormFieldService, IFormFieldServiceInternal
	{
		private readonly ILogger _logger;
		/// <summary>
		/// Held separately from the base class so that this class can keep its own reference to the
		/// tracking service.
		/// </summary>
		private readonly INonCriticalServiceErrorTrackingService _nonCriticalServiceErrorTrackingService;
		private readonly IFormFieldTemplateHelper _formFieldTemplateHelper;
		private readonly IFormFieldHistoryMetaDataFactory _formFieldHistoryMetaDataFactory;
		private readonly IProjectDateTimeService _projectDateTimeService;
		/// <summary>
		/// Maps a RealmResource to the description the resource service uses to locate, write and
		/// delete its file.
		/// </summary>
		private readonly IRealmEntityResourceIdentifier _entityResourceIdentifier;
		private readonly IEntityConverter<RealmProcess, IProcess> _processEntityConverter;
		private readonly IEntityConverter<RealmForm, IForm> _formEntityConverter;
		private readonly IEntityConverter<RealmFormFieldHistory, IFormFieldHistory> _formFieldHistoryEntityConverter;
		private readonly IEntityConverter<RealmFormFieldTemplate, IFormFieldTemplate> _formFieldTemplateEntityConverter;
		private readonly IFormFieldHistoryMetaDataConverter _formFieldHistoryMetaDataConverter;
		private readonly IEnumConverter<ResourceType> _resourceTypeEnumConverter;
		private readonly IEntityCreatedListener<IFormFieldHistory> _formFieldHistoryEntityCreatedListener;
		private readonly IEntityUpdatedListener<IFormFieldHistory> _formFieldHistoryEntityUpdatedListener;
		/// <summary>
		/// Source of change notifications for histories under a form; both observe methods depend
		/// on it to know when to query again.
		/// </summary>
		private readonly IChildrenObserver<IFormFieldHistory> _formFieldHistoryChildrenObserver;
		/// <summary>
		/// Each new history gets its id from here before any record is built, so that an image
		/// resource can reference it.
		/// </summary>
		private readonly IEntityIdGenerator<IFormFieldHistory> _formFieldHistoryIdGenerator;
		private readonly IEntityIdGenerator<IResource> _resourceIdGenerator;

		public FormFieldService(
			ILogger logger,
			IBusinessContextManager businessContextManager,
			ICurrentProjectContextProvider currentProjectContextProvider,
			INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
			IFormFieldTemplateHelper formFieldTemplateHelper,
			IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory,
			IProjectDateTimeService projectDateTimeService,
			IRealmEntityResourceIdentifier entityResourceIdentifier,
			IEntityConverter<RealmProcess, IProcess> processEntityConverter,
			IEntityConverter<RealmForm, IForm> formEntityConverter,
			IEntityConverter<RealmFormFieldHistory, IFormFieldHistory> formFieldHistoryEntityConverter,
			IEntityConverter<RealmFormFieldTemplate, IFormFieldTemplate> formFieldTemplateEntityConverter,
			IFormFieldHistoryMetaDataConverter formFieldHistoryMetaDataConverter,
			IEnumConverter<ResourceType> resourceTypeEnumConverter,
			IEntityCreatedListener<IFormFieldHistory> formFieldHistoryEntityCreatedListener,
			IEntityUpdatedListener<IFormFieldHistory> formFieldHistoryEntityUpdatedListener,
			IChildrenObserver<IFormFieldHistory> formFieldHistoryChildrenObserver,
			IEntityIdGenerator<IFormFieldHistory> formFieldHistoryIdGenerator,
			IEntityIdGenerator<IResource> resourceIdGenerator)
			: base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
		{
			_logger = logger;
			_nonCriticalServiceErrorTrackingService = nonCriticalServiceErrorTrackingService;
			_formFieldTemplateHelper = formFieldTemplateHelper;
			_formFieldHistoryMetaDataFactory = formFieldHistoryMetaDataFactory;
			_projectDateTimeService = projectDateTimeService;
			_entityResourceIdentifier = entityResourceIdentifier;
			_processEntityConverter = processEntityConverter;
			_formEntityConverter = formEntityConverter;
			_formFieldHistoryEntityConverter = formFieldHistoryEntityConverter;
			_formFieldTemplateEntityConverter = formFieldTemplateEntityConverter;
			_formFieldHistoryMetaDataConverter = formFieldHistoryMetaDataConverter;
			_resourceTypeEnumConverter = resourceTypeEnumConverter;
			_formFieldHistoryEntityCreatedListener = formFieldHistoryEntityCreatedListener;
			_formFieldHistoryEntityUpdatedListener = formFieldHistoryEntityUpdatedListener;
			_formFieldHistoryChildrenObserver = formFieldHistoryChildrenObserver;
			_formFieldHistoryIdGenerator = formFieldHistoryIdGenerator;
			_resourceIdGenerator = resourceIdGenerator;
		}

		#region IFormFieldService

		/// <summary>
		/// Matches templates by FormTemplateId and bulk-converts them through the base-class
		/// helper, which runs the search and does the conversion.
		/// </summary>
		public Task<IEnumerable<IFormFieldTemplate>> GetFormFieldTemplatesAsync(IFormTemplate formTemplate)
		{
			return SimpleRealmSearchAndBulkConvertWithErrorHandlingAsync<RealmFormFieldTemplate, IFormFieldTemplate>(
				t => t.FormTemplateId == formTemplate.Id,
				_formFieldTemplateEntityConverter);
		}

		/// <summary>
		/// Emits the latest history of one field of the form, or null when the field has none.
		/// StartWith causes one query as soon as a subscriber attaches, and every change
		/// notification whose template matches causes another. Each query is a Task wrapped as an
		/// observable. Switch drops the result of an older query still running when a newer one
		/// starts, so a stale value is never emitted after a fresh one.
		/// </summary>
		public IObservable<IFormFieldHistory> ObserveFormFieldLatestHistory(IForm form, IFormFieldTemplate formFieldTemplate)
		{
			return _formFieldHistoryChildrenObserver
				.ObserveChildrenOf(form)
				.Where(x => x.Entity.FormFieldTemplate.Id == formFieldTemplate.Id)
				.Select(_ => Unit.Default)
				.StartWith(Unit.Default)
				.Select(_ => CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
				{
					// Passed to the helper as a one-element list, so the helper returns exactly
					// one pair for this template.
					var fieldTemplate = realm.Find<RealmFormFieldTemplate>(formFieldTemplate.Id);
					// Value is the history chosen by the helper's ordering, or null when no record
					// exists for this form and template.
					var fieldHistory = GetLatestRealmFormFieldHistoriesAsync(form, new[] { fieldTemplate }, realm).FirstOrDefault().Value;

					if (fieldHistory == null)
					{
						return null;
					}

					using var conversionContext = ConversionContext.CreateNew();
					// Result waits on the realm thread until the entity is resolved; the
					// conversion context is disposed when the lambda returns.
					return _formFieldHistoryEntityConverter.Convert(fieldHistory, conversionContext).ResolveAsync().Result;
				})
				.ToObservable())
				.Switch();
		}

		/// <summary>
		/// Emits a dictionary keyed by field template Id, with a null value for each field of the
		/// form's template that has no history yet. Throttle is applied before StartWith, so the
		/// first query is never delayed. Only the notification bursts are collapsed: a notification
		/// is passed on once the given quiet period has elapsed without another.
		/// </summary>
		public IObservable<IReadOnlyDictionary<string, IFormFieldHistory>> ObserveFormFieldLatestHistoryAllTemplates(IForm form, TimeSpan? throttling = default)
		{
			var observable = _formFieldHistoryChildrenObserver
				.ObserveChildrenOf(form);
			if (throttling is not null)
			{
				observable = observable.Throttle(throttling.Value);
			}

			return observable
				.Select(_ => Unit.Default)
				.StartWith(Unit.Default)
				.Select(_ => CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
				{
					// Covers every template of the form's template, including fields that have no
					// history; ToList materializes them before the helper enumerates them more
					// than once.
					var realmFormFieldTemplates = realm.All<RealmFormFieldTemplate>().Where(ft => ft.FormTemplateId == form.FormTemplate.Id).ToList();
					var latestHistories = GetLatestRealmFormFieldHistoriesAsync(form, realmFormFieldTemplates, realm);

					using var conversionContext = ConversionContext.CreateNew();
					// All entries share one conversion context, which is disposed only after the
					// whole dictionary has been built.
					return latestHistories.ToDictionary(
						kvp => kvp.Key.Id,
						kvp =>
						{
							var fieldHistory = kvp.Value;
							if (fieldHistory == null)
							{
								return null;
							}

							return _formFieldHistoryEntityConverter.Convert(fieldHistory, conversionContext).ResolveAsync().Result;
						});
				})
				.ToObservable())
				.Switch();
		}

		/// <summary>
		/// With throttling on, a change to the same field within 500 ms of its latest history
		/// overwrites that history instead of adding a new one. For example, a history created 350
		/// ms ago is updated in place, while one created 600 ms ago leads to a new record. Without
		/// throttling, or with no latest history, the value is added through the batch path.
		/// </summary>
		public async Task<IFormFieldHistory> AddFormFieldHistoryAsync(IForm form, IFormFieldHistoryInfo historyInfo, bool throttling = false)
		{
			IFormFieldHistory fieldHistory;

			if (throttling)
			{
				// FirstAsync takes the first query result from the observe pipeline and then
				// unsubscribes.
				var latestHistory = await ObserveFormFieldLatestHistory(form, historyInfo.FormFieldTemplate).FirstAsync();

				if (latestHistory is not null && (DateTimeOffset.Now - latestHistory.CreatedDate) < TimeSpan.FromMilliseconds(500))
				{
					// UpdateFormFieldHistoryInternalAsync already notifies the created listener;
					// the updated listener is notified here in addition.
					fieldHistory = await UpdateFormFieldHistoryInternalAsync(form, latestHistory, historyInfo, DateTimeOffset.Now);
					_formFieldHistoryEntityUpdatedListener.EntityUpdated(fieldHistory);
					return fieldHistory;
				}
			}

			// Uses the batch path with one item, so it returns the single created history.
			fieldHistory = (await AddFormFieldHistoriesInternalAsync(form, new[] { historyInfo }, DateTimeOffset.Now)).FirstOrDefault();
			return fieldHistory;
		}

		/// <summary>
		/// All histories in the batch share a single CreatedDate taken once here.
		/// </summary>
		public Task AddFormFieldHistoriesAsync(IForm form, IEnumerable<IFormFieldHistoryInfo> fieldsInfo)
		{
			return AddFormFieldHistoriesInternalAsync(
				form,
				fieldsInfo,
				DateTimeOffset.Now);
		}

		#endregion

		#region IFormFieldServiceInternal

		/// <summary>
		/// Computes values for the read-only fields of a form from the process, the form and the
		/// current user and team. It adds one history per template for which
		/// EvaluateReadOnlyFieldValue returns a value. Records go through realm.Add without a Write
		/// of their own, so the caller must already be inside a write transaction on this realm. No
		/// resource files are created; image fields get an empty value.
		/// </summary>
		public IReadOnlyList<RealmFormFieldHistory> AddReadOnlyFormFieldHistory(Realm realm, RealmProcess realmProcess, RealmForm realmForm, DateTimeOffset createdDate)
		{
			var realmFormFieldHistories = new List<RealmFormFieldHistory>();
			using var conversionContext = ConversionContext.CreateNew();
			var process = _processEntityConverter.Convert(realmProcess, conversionContext).Entity;
			var form = _formEntityConverter.Convert(realmForm, conversionContext).Entity;

			var formTemplateId = form.FormTemplate.Id;
			var realmFormFieldTemplates = realm.All<RealmFormFieldTemplate>().Where(ft => ft.FormTemplateId == formTemplateId).ToList();

			// user.Id and team.Id are read below, so the current user and team must exist in this
			// realm.
			var user = realm.Find<RealmUser>(CurrentUser.Id);
			var team = realm.Find<RealmTeam>(CurrentTeam.Id);

			foreach (var realmFormFieldTemplate in realmFormFieldTemplates)
			{
				var formFieldTemplate = _formFieldTemplateEntityConverter.Convert(realmFormFieldTemplate, conversionContext).Entity;
				// A null result means the content type is not read-only or the field has no
				// preset, and that template gets no history.
				var historyInfo = EvaluateReadOnlyFieldValue(realm, realmProcess, form, formFieldTemplate, createdDate);

				if (historyInfo is not null)
				{
					var id = _formFieldHistoryIdGenerator.NewId();

					// An image info is accepted only while it carries no stream, because this path
					// creates no resource record or file; any other info type throws.
					string value = null;
					if (historyInfo is IEmptyFieldHistoryInfo)
					{
						value = string.Empty;
					}
					else if (historyInfo is IFormFieldHistoryInfo<string> textHistoryInfoNoValue)
					{
						value = textHistoryInfoNoValue.Value;
					}
					else if (historyInfo is IFormFieldHistoryInfo<Func<Stream>> imageHistoryInfoNoValue &&
						imageHistoryInfoNoValue.Value == null)
					{
						value = string.Empty;
					}
					else
					{
						throw new Exception("Unsupported historyInfo of type: " + historyInfo?.GetType().Name);
					}

					var jsonMetaData = _formFieldHistoryMetaDataConverter.ToJson(historyInfo.FormFieldTemplate.ContentType, historyInfo.MetaData);

					RealmFormFieldHistory realmFormFieldHistory = new RealmFormFieldHistory
					{
						Id = id,
						Form = realmForm,
						FormId = realmForm.Id,
						FormFieldTemplate = realmFormFieldTemplate,
						FormFieldTemplateId = historyInfo.FormFieldTemplate.Id,
						CreatedByUser = user,
						CreatedByUserId = user.Id,
						CreatedByTeam = team,
						CreatedByTeamId = team.Id,
						CreatedDate = createdDate,
						VersionReference = realmFormFieldTemplate.VersionReference,
						Value = value,
						FieldHistoryImageResourceId = null,
						FieldHistoryImage = null,
						Meta = jsonMetaData,
						NeedSync = true
					};

					// update: false makes Realm reject an existing primary key; the id was freshly
					// generated above.
					realm.Add(realmFormFieldHistory, update: false);
					realmFormFieldHistories.Add(realmFormFieldHistory);
				}
			}

			return realmFormFieldHistories;
		}

		#endregion

		#region Utils

		/// <summary>
		/// Runs synchronously on the realm it is given. It returns one pair per distinct template
		/// Id, with a null history when the form has none for that template. Empty input returns an
		/// empty sequence without querying.
		/// </summary>
		private IEnumerable<KeyValuePair<RealmFormFieldTemplate, RealmFormFieldHistory>> GetLatestRealmFormFieldHistoriesAsync(
			IForm form,
			IEnumerable<RealmFormFieldTemplate> realmFormFieldTemplates,
			Realm realm)
		{
			if (!realmFormFieldTemplates.Any())
			{
				return Enumerable.Empty<KeyValuePair<RealmFormFieldTemplate, RealmFormFieldHistory>>();
			}

			// ToDictionary throws if two templates share an Id.
			var realmFieldTemplateIndexedByFieldTemplateId = realmFormFieldTemplates.ToDictionary(t => t.Id, t => t);

			var formFieldTemplateIds = realmFieldTemplateIndexedByFieldTemplateId.Keys;
			// The query is loaded into memory and then grouped per template. Histories with a null
			// ReceivedDate count as MaxValue, so they rank above every received one, and
			// CreatedDate breaks ties. Example: A received at 10:00, B not received and created at
			// 09:00, C not received and created at 09:05 gives the order C, B, A, so C is chosen.
			var realmFieldHistoriesIndexedByFieldTemplateId = new ExtendedRealmQuery<RealmFormFieldHistory>(realm)
				.Where(h => h.FormId == form.Id && formFieldTemplateIds.Contains(h.FormFieldTemplateId))
				.ToList()
				.GroupBy(h => h.FormFieldTemplateId)
				.Select(g => g
					.OrderByDescending(x => x.ReceivedDate ?? DateTimeOffset.MaxValue)
					.ThenByDescending(x => x.CreatedDate)
					.FirstOrDefault())
				.ToDictionary(h => h.FormFieldTemplateId, h => h);

			// ToList runs the projection now, while the caller is still on the realm thread,
			// instead of deferring it to whoever enumerates the result.
			return formFieldTemplateIds.Select(fieldTemplateId =>
			{
				realmFieldTemplateIndexedByFieldTemplateId.TryGetValue(fieldTemplateId, out var fieldTemplate);
				realmFieldHistoriesIndexedByFieldTemplateId.TryGetValue(fieldTemplateId, out var fieldHistory);
				return new KeyValuePair<RealmFormFieldTemplate, RealmFormFieldHistory>(fieldTemplate, fieldHistory);
			}).ToList();
		}

		/// <summary>
		/// Builds the history info for a read-only field from its content type. It returns null for
		/// content types not listed here and for read-only image or text fields without a preset.
		/// It throws when a preset has the wrong kind.
		/// </summary>
		private IFormFieldHistoryInfo EvaluateReadOnlyFieldValue(Realm realm, RealmProcess process, IForm form, IFormFieldTemplate formFieldTemplate, DateTimeOffset createdDate)
		{
			IFormFieldHistoryInfo historyInfo;
			string value = string.Empty;

			switch (formFieldTemplate.ContentType)
			{
				case FormFieldTemplateContentType.CreatedByUser:
					value = _formFieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, form.CreatedByUser);
					historyInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, value, _formFieldHistoryMetaDataFactory.CreateCreatedByUserFormFieldHistoryMetaData(form.CreatedByUser));
					break;
				case FormFieldTemplateContentType.CreatedByTeam:
					value = _formFieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, form.CreatedByTeam);
					historyInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, value, _formFieldHistoryMetaDataFactory.CreateCreatedByTeamFormFieldHistoryMetaData(form.CreatedByTeam));
					break;
				case FormFieldTemplateContentType.CreatedDate:
					// The date stored is the creation time converted to UTC, and then to the
					// project timezone only when the project has valid timezone information.
					var dateTimeUtc = createdDate.UtcDateTime;
					var dateTime = _projectDateTimeService.DoesProjectHaveValidTimeZoneInformation() ?
						_projectDateTimeService.ConvertUtcToProjectTimezone(dateTimeUtc) : dateTimeUtc;
					value = _formFieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, dateTime);
					historyInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, value, _formFieldHistoryMetaDataFactory.CreateCreatedDateFormFieldHistoryMetaData(dateTime));
					break;
				case FormFieldTemplateContentType.Drawing:
					// A process without a drawing or location gets an empty title rather than a
					// null value.
					var drawingTitle = process.Drawing?.Title ?? string.Empty;
					value = _formFieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, drawingTitle);
					historyInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, value, _formFieldHistoryMetaDataFactory.CreateDrawingFormFieldHistoryMetaData());
					break;
				case FormFieldTemplateContentType.ExternalReference:
					value = _formFieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, process.ExternalReference);
					historyInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, value, _formFieldHistoryMetaDataFactory.CreateExternalReferenceFormFieldHistoryMetaData());
					break;
				case FormFieldTemplateContentType.Location:
					var locationTitle = process.Location?.Title ?? string.Empty;
					value = _formFieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, locationTitle);
					historyInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, value, _formFieldHistoryMetaDataFactory.CreateLocationFormFieldHistoryMetaData());
					break;

				case FormFieldTemplateContentType.ReadOnlyImage:
					var imageMetaData = formFieldTemplate.MetaData as ReadOnlyImageFieldTemplateMetaData;
					if (imageMetaData.Preset == null)
					{
						return null;
					}

					if (imageMetaData.Preset is not IImagePreset imagePreset)
					{
						throw new Exception($"Preset associated to field content type {nameof(FormFieldTemplateContentType.ReadOnlyImage)} should be of type {nameof(IImagePreset)}");
					}

					// The value stays null; only the preset's file format goes into the metadata,
					// so the stored value is empty and no image is saved.
					historyInfo = new ImageBasedFormFieldHistoryInfo(
						formFieldTemplate,
						null,
						_formFieldHistoryMetaDataFactory.CreateReadOnlyImageFormFieldHistoryMetaData(imagePreset.Value.FileFormatType));
					break;
				case FormFieldTemplateContentType.ReadOnlyText:
					var textMetaData = formFieldTemplate.MetaData as ReadOnlyTextFieldTemplateMetaData;
					if (textMetaData.Preset == null)
					{
						return null;
					}

					if (textMetaData.Preset is not ITextPreset textPreset)
					{
						throw new Exception($"Preset associated to field content type {nameof(FormFieldTemplateContentType.ReadOnlyText)} should be of type {nameof(ITextPreset)}");
					}

					value = _formFieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, textPreset.Value);
					// Text fields record ReadOnly as their input source.
					historyInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, value, _formFieldHistoryMetaDataFactory.CreateReadOnlyTextFormFieldHistoryMetaData(DataInputInfo.ReadOnly, null));
					break;

				default:
					historyInfo = null;
					break;
			}

			return historyInfo;
		}

		/// <summary>
		/// Overwrites an existing history with new content. It builds records exactly as an add
		/// does, then gives the new history the old Id and writes with update: true. The image
		/// resource gets a new Id, and the old image file is deleted only after the new record is
		/// stored.
		/// </summary>
		private async Task<IFormFieldHistory> UpdateFormFieldHistoryInternalAsync(
			IForm form,
			IFormFieldHistory historyToBeUpdated,
			IFormFieldHistoryInfo historyInfo,
			DateTimeOffset createdDate)
		{
			var fieldHistoryWrapper = await WrapFieldHistoryInfoAsync(form, historyInfo, createdDate);
			IFormFieldHistory fieldHistory = null;
			var historyStored = false;

			try
			{
				// The new image file is written before any record changes, so a failure here
				// leaves the stored history untouched and the catch removes the file.
				await fieldHistoryWrapper.SaveResourceDelegate();

				// Replace history Id by previous Id instead of new one to prevent from having 2 objects for the same latest history
				IResourceDescription previousResourceDescription = null;
				var unresolvedHistory = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
				{
					using var conversionContext = ConversionContext.CreateNew();

					var records = fieldHistoryWrapper.RealmRecords;
					var realmFormFieldHistory = records.Where(r => r is RealmFormFieldHistory).Cast<RealmFormFieldHistory>().FirstOrDefault();
					realmFormFieldHistory.Id = historyToBeUpdated.Id;
					// Each new resource is repointed at the reused history Id so that it
					// references the record that will actually exist.
					records.OfType<RealmResource>().ToList().ForEach(r => r.ReferenceEntityId = historyToBeUpdated.Id);

					// The old image resource is read before the upsert replaces the record,
					// because afterwards it would no longer be reachable from the history.
					var previousResourceToBeDeleted = realm.Find<RealmFormFieldHistory>(historyToBeUpdated.Id)?.FieldHistoryImage;
					if (previousResourceToBeDeleted is not null)
					{
						previousResourceDescription = _entityResourceIdentifier.GetResourceDescription(previousResourceToBeDeleted);
					}

					// Conversion starts from the unmanaged record before it is written; resolution
					// is deferred until after the old file has been handled.
					var unresolvedEntity = _formFieldHistoryEntityConverter.Convert(realmFormFieldHistory, conversionContext);
					realm.Write(() =>
					{
						foreach (var record in records)
						{
							realm.Add(record, update: true);
						}
					});

					return unresolvedEntity;
				});
				historyStored = true;

				// The old image file is deleted only after the new record is stored; if that
				// delete throws, the new image is kept, because the record already points at it.
				if (previousResourceDescription is not null)
				{
					var resourceService = CurrentProjectContext.ResourceService;
					if (resourceService.Exists(previousResourceDescription))
					{
						await resourceService.DeleteResourceAsync(previousResourceDescription);
					}
				}

				fieldHistory = await unresolvedHistory.ResolveAsync();
			}
			catch (Exception e)
			{
				// Cleanup runs only if the record was not stored. A cleanup failure is combined
				// with the original exception, which is placed first, into an AggregateException.
				var innerExceptions = new List<Exception>() { };

				try
				{
					if (!historyStored)
					{
						await fieldHistoryWrapper.RemoveResourceDelegate();
					}
				}
				catch (Exception ex2)
				{
					innerExceptions.Add(ex2);
				}

				if (innerExceptions.Any())
				{
					throw new AggregateException(innerExceptions.Prepend(e));
				}
				else
				{
					throw e;
				}
			}

			// The created listener receives the overwritten history under its reused Id.
			_formFieldHistoryEntityCreatedListener.EntityCreated(fieldHistory);

			return fieldHistory;
		}

		/// <summary>
		/// Adds one history per info and returns them in input order. Empty input returns an empty
		/// sequence without touching the realm. Records are built concurrently, image files are
		/// written one after another, and then every record is added in a single write transaction.
		/// </summary>
		private async Task<IEnumerable<IFormFieldHistory>> AddFormFieldHistoriesInternalAsync(
			IForm form,
			IEnumerable<IFormFieldHistoryInfo> formFieldsInfo,
			DateTimeOffset createdDate)
		{
			if (formFieldsInfo.Any())
			{
				// Each wrapper does its own trip to the realm thread; nothing is added to the
				// realm yet.
				var fieldHistoryWrappers = await Task.WhenAll(formFieldsInfo.Select(i => WrapFieldHistoryInfoAsync(form, i, createdDate)));
				IEnumerable<IUnresolvedEntity<IFormFieldHistory>> unresolvedHistories = null;

				try
				{
					foreach (var fieldHistoryWrapper in fieldHistoryWrappers)
					{
						await fieldHistoryWrapper.SaveResourceDelegate();
					}

					unresolvedHistories = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
					{
						using var conversionContext = ConversionContext.CreateNew();

						var records = fieldHistoryWrappers.SelectMany(w => w.RealmRecords).ToList();
						// Only history records are converted; resource records are written but are
						// not returned.
						var unresolvedEntities = records
							.Where(r => r is RealmFormFieldHistory)
							.Cast<RealmFormFieldHistory>()
							.Select(h => _formFieldHistoryEntityConverter.Convert(h, conversionContext))
							.ToList();

						realm.Write(() =>
						{
							foreach (var record in records)
							{
								realm.Add(record, update: false);
							}
						});

						return unresolvedEntities;
					});
				}
				catch (Exception e)
				{
					var innerExceptions = new List<Exception>() { };

					// On any failure, every wrapper's file is removed, including ones never
					// written, since the remove delegate skips files that do not exist.
					foreach (var fieldHistoryWrapper in fieldHistoryWrappers)
					{
						try
						{
							await fieldHistoryWrapper.RemoveResourceDelegate();
						}
						catch (Exception ex2)
						{
							innerExceptions.Add(ex2);
						}
					}

					if (innerExceptions.Any())
					{
						throw new AggregateException(innerExceptions.Prepend(e));
					}
					else
					{
						throw e;
					}
				}

				// Resolution happens after the write, and the created listener is notified once
				// per history.
				var fieldHistories = await Task.WhenAll(unresolvedHistories.Select(u => u.ResolveAsync()));

				foreach (var fieldHistory in fieldHistories)
				{
					_formFieldHistoryEntityCreatedListener.EntityCreated(fieldHistory);
				}

				return fieldHistories;
			}

			return Enumerable.Empty<IFormFieldHistory>();
		}

		/// <summary>
		/// Builds unmanaged Realm records for one info, plus closures that write or remove its
		/// image file. For an image info with a stream, the stream factory is invoked here only to
		/// read its length, and invoked again in SaveResourceDelegate to copy the bytes. The
		/// factory therefore must return a fresh, readable stream each time it is called.
		/// </summary>
		private async Task<FieldHistoryInfoWrapper> WrapFieldHistoryInfoAsync(
			IForm form,
			IFormFieldHistoryInfo historyInfo,
			DateTimeOffset createdDate)
		{
			form.AssertNotNull(nameof(form));
			var formFieldTemplate = historyInfo.FormFieldTemplate;
			IResourceDescription resourceDescription = null;

			var realmRecords = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
			{
				try
				{
					RealmFormFieldHistory realmFormFieldHistory = null;

					var realmForm = realm.Find<RealmForm>(form.Id);
					var realmFormFieldTemplate = realm.Find<RealmFormFieldTemplate>(formFieldTemplate.Id);
					// The history id is generated first so that the resource record can point back
					// to it through ReferenceEntityId.
					var id = _formFieldHistoryIdGenerator.NewId();

					string value = null;
					RealmResource realmReference = null;
					if (historyInfo is IEmptyFieldHistoryInfo)
					{
						value = string.Empty;
					}
					else if (historyInfo is IFormFieldHistoryInfo<Func<Stream>> imageHistoryInfo)
					{
						if (imageHistoryInfo.Value is not null)
						{
							var metaData = (IImageBasedFieldHistoryMetaData) historyInfo.MetaData;
							var resourceId = _resourceIdGenerator.NewId();
							using var fieldHistoryImageStream = imageHistoryInfo.Value?.Invoke();
							var mimeType = string.Empty;
							// An Unknown image type leaves the MIME type empty.
							if (metaData.ImageType != FileFormatType.Unknown)
							{
								mimeType = FileFormatTypeConverter.ToMimeType(metaData.ImageType, "application/octet-stream");
							}
							realmReference = new RealmResource
							{
								Id = resourceId,
								MimeType = mimeType,
								FileSize = fieldHistoryImageStream.Length,
								NeedSync = true,
								ReferenceEntityId = id,
								ResourceType = _resourceTypeEnumConverter.ToString(ResourceType.FormFieldHistoryImage)
							};
							// Captured by both delegates, so the file location is fixed when the
							// record is built.
							resourceDescription = _entityResourceIdentifier.GetResourceDescription(realmReference);
						}
						value = string.Empty;
					}
					else if (historyInfo is IFormFieldHistoryInfo<string> textHistoryInfo)
					{
						value = textHistoryInfo.Value;
					}
					else
					{
						throw new Exception("Unsupported historyInfo of type: " + historyInfo?.GetType().Name);
					}

					var jsonMetaData = _formFieldHistoryMetaDataConverter.ToJson(historyInfo.FormFieldTemplate.ContentType, historyInfo.MetaData);

					realmFormFieldHistory = new RealmFormFieldHistory
					{
						Id = id,
						Form = realmForm,
						FormId = realmForm.Id,
						FormFieldTemplate = realmFormFieldTemplate,
						FormFieldTemplateId = historyInfo.FormFieldTemplate.Id,
						CreatedByUser = realm.Find<RealmUser>(CurrentUser.Id),
						CreatedByUserId = CurrentUser.Id,
						CreatedByTeam = realm.Find<RealmTeam>(CurrentTeam.Id),
						CreatedByTeamId = CurrentTeam.Id,
						CreatedDate = createdDate,
						VersionReference = realmFormFieldTemplate.VersionReference,
						Value = value,
						FieldHistoryImageResourceId = realmReference?.Id,
						FieldHistoryImage = realmReference,
						Meta = jsonMetaData,
						NeedSync = true
					};

					// The history is always first in the array; the update path picks it out by
					// type, and the resources by OfType.
					return realmReference is not null ? new IRealmObject[] { realmFormFieldHistory, realmReference } : new IRealmObject[] { realmFormFieldHistory };
				}
				catch (Exception ex)
				{
					// The error is logged on the realm thread before it is rethrown to the
					// awaiting caller.
					_logger.Error(ex.ToString());
					throw ex;
				}
			});

			return new FieldHistoryInfoWrapper
			{
				RealmRecords = realmRecords,
				SaveResourceDelegate = async () =>
				{
					// Writes only when a resource record was created, which happens only for an
					// image info with a non-null stream factory.
					if (resourceDescription is not null &&
						historyInfo is IFormFieldHistoryInfo<Func<Stream>> imageHistoryInfo &&
						imageHistoryInfo.Value is not null)
					{
						using var sourceStream = imageHistoryInfo.Value();
						// Result waits for the write stream; both streams are disposed once the
						// copy has finished.
						using var resourceStream = CurrentProjectContext.ResourceService.GetResourceStreamAsync(resourceDescription, AccessMode.Write).Result;
						await sourceStream.CopyToAsync(resourceStream);
					}
				},
				RemoveResourceDelegate = () =>
				{
					// Does nothing when no resource was planned or its file does not exist, so it
					// can be called even if the save never ran.
					var resourceService = CurrentProjectContext.ResourceService;
					if (resourceDescription is not null && resourceService.Exists(resourceDescription))
					{
						return resourceService.DeleteResourceAsync(resourceDescription);
					}
					return Task.CompletedTask;
				}
			};
		}

		/// <summary>
		/// Carries one info's prepared records and its file delegates from wrapping to saving,
		/// storing and cleanup.
		/// </summary>
		private struct FieldHistoryInfoWrapper
		{
			public IEnumerable<IRealmObject> RealmRecords { get; set; }
			public Func<Task> SaveResourceDelegate { get; set; }
			public Func<Task> RemoveResourceDelegate { get; set; }
		}

		#endregion
	}
}
