/*
 * Creates, reads, updates and removes process records in the current project's Realm database, and
 * reports each create, update or delete to the entity listeners. Every public method does its
 * database work in a lambda passed to ExecuteInRealmThreadAsync. Inside that lambda, Realm objects
 * are turned into contract entities by the injected converters, which share one ConversionContext
 * per call. AddProcessAsync, GetTemplateForProfileAsync and UpdateProcessAsync return unresolved
 * values from the lambda, then resolve them and notify listeners after it completes. The aggregate
 * queries use ConvertAndResolveRealmEntity inside the lambda and wrap the results in the private
 * nested aggregate classes.
 */
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
using Business.Service.Form;
using Business.Provider;
using Business.Service.ErrorTracking;
using Business.Model.EntityConverter;
using Business.Contract.Manager;
using Business.Extension;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Form.Field;
using System.Drawing;
using Business.Model;
using Business.Contract.Model.Category;

namespace Business.Service.Process
{
    // Before System.Linq, whose DistinctBy would hide this one.
    using Common.Extension;

  internal partial class ProcessService : AbstractProjectContextedService, IProcessService, IProcessServiceInternal
  {
    /// <summary>
    /// Takes the base-class context services plus the id generators, converters, listeners, remover
    /// and internal form services used by the methods below.
    /// </summary>
    public ProcessService(
      IBusinessContextManager businessContextManager,
      ICurrentProjectContextProvider currentProjectContextProvider,
      INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
      IEntityIdGenerator<IProcess> processIdGenerator,
      IEntityConverter<RealmProcess, IProcess> processEntityConverter,
      EntitySynchronizer.Contract.Listener.IEntityCreatedListener<IProcess> processEntityCreatedListener,
      Data.RealmDatabase.Remover.IRealmObjectRemover<RealmProcess> realmProcessRemover,
      EntitySynchronizer.Contract.Listener.IEntityDeletedListener<IProcess> processEntityDeletedListener,
      EntitySynchronizer.Contract.Listener.IEntityUpdatedListener<IProcess> processEntityUpdatedListener,
      IEntityIdGenerator<IProcessController> processControllerIdGenerator,
      EntitySynchronizer.Contract.Listener.IEntityCreatedListener<IForm> formEntityCreatedListener,
      EntitySynchronizer.Contract.Listener.IEntityCreatedListener<IFormStatusHistory> formStatusHistoryEntityCreatedListener,
      EntitySynchronizer.Contract.Listener.IEntityCreatedListener<IFormFieldHistory> formFieldHistoryEntityCreatedListener,
      IEntityConverter<RealmProcessProfile, IProcessProfile> processProfileEntityConverter,
      IEntityConverter<RealmProcessTemplate, IProcessTemplate> processTemplateEntityConverter,
      IEntityConverter<RealmForm, IForm> formEntityConverter,
      IEntityConverter<RealmFormTemplate, IFormTemplate> formTemplateEntityConverter,
      IEntityConverter<RealmFormStatus, IFormStatus> formStatusEntityConverter,
      IEntityConverter<RealmFormStatusHistory, IFormStatusHistory> formStatusHistoryEntityConverter,
      IEntityConverter<RealmFormFieldHistory, IFormFieldHistory> formFieldHistoryEntityConverter,
      IFormServiceInternal formServiceInternal,
      IFormStatusServiceInternal formStatusServiceInternal,
      IFormFieldServiceInternal formFieldServiceInternal,
      IEntityConverter<RealmLocation, ILocation> locationEntityConverter,
      IEntityConverter<RealmDrawing, IDrawing> drawingEntityConverter
    ) : base(
      businessContextManager,
      currentProjectContextProvider,
      nonCriticalServiceErrorTrackingService
    )
    {
      // The generators, converters, listeners and remover are checked up front, before any field
      // is assigned.
      processIdGenerator.AssertNotNull(nameof(processIdGenerator));
      processEntityConverter.AssertNotNull(nameof(processEntityConverter));
      realmProcessRemover.AssertNotNull(nameof(realmProcessRemover));
      processEntityDeletedListener.AssertNotNull(nameof(processEntityDeletedListener));
      processEntityUpdatedListener.AssertNotNull(nameof(processEntityUpdatedListener));
      processEntityCreatedListener.AssertNotNull(nameof(processEntityCreatedListener));
      processControllerIdGenerator.AssertNotNull(nameof(processControllerIdGenerator));
      formEntityCreatedListener.AssertNotNull(nameof(formEntityCreatedListener));
      formStatusHistoryEntityCreatedListener.AssertNotNull(nameof(formStatusHistoryEntityCreatedListener));
      formFieldHistoryEntityCreatedListener.AssertNotNull(nameof(formFieldHistoryEntityCreatedListener));
      processProfileEntityConverter.AssertNotNull(nameof(processProfileEntityConverter));
      processTemplateEntityConverter.AssertNotNull(nameof(processTemplateEntityConverter));
      formEntityConverter.AssertNotNull(nameof(formEntityConverter));
      formTemplateEntityConverter.AssertNotNull(nameof(formTemplateEntityConverter));
      formStatusEntityConverter.AssertNotNull(nameof(formStatusEntityConverter));
      formStatusHistoryEntityConverter.AssertNotNull(nameof(formStatusHistoryEntityConverter));
      formFieldHistoryEntityConverter.AssertNotNull(nameof(formFieldHistoryEntityConverter));
      locationEntityConverter.AssertNotNull(nameof(locationEntityConverter));
      drawingEntityConverter.AssertNotNull(nameof(drawingEntityConverter));

      _processIdGenerator = processIdGenerator;
      _processEntityConverter = processEntityConverter;
      _processEntityCreatedListener = processEntityCreatedListener;
      _realmProcessRemover = realmProcessRemover;
      _processEntityDeletedListener = processEntityDeletedListener;
      _processEntityUpdatedListener = processEntityUpdatedListener;
      _processControllerIdGenerator = processControllerIdGenerator;
      _formEntityCreatedListener = formEntityCreatedListener;
      _formStatusHistoryEntityCreatedListener = formStatusHistoryEntityCreatedListener;
      _formFieldHistoryEntityCreatedListener = formFieldHistoryEntityCreatedListener;
      _processProfileEntityConverter = processProfileEntityConverter;
      _processTemplateEntityConverter = processTemplateEntityConverter;
      _formEntityConverter = formEntityConverter;
      _formTemplateEntityConverter = formTemplateEntityConverter;
      _formStatusEntityConverter = formStatusEntityConverter;
      _formStatusHistoryEntityConverter = formStatusHistoryEntityConverter;
      _formFieldHistoryEntityConverter = formFieldHistoryEntityConverter;
      _formServiceInternal = formServiceInternal;
      _formStatusServiceInternal = formStatusServiceInternal;
      _formFieldServiceInternal = formFieldServiceInternal;
      _locationEntityConverter = locationEntityConverter;
      _drawingEntityConverter = drawingEntityConverter;
    }

    /// <summary>
    /// Builds one process together with its controller, its team participant and, for each
    /// non-optional form template, a form, its initial status history and its read-only field
    /// histories, all within a single Realm write. Listeners are then notified in this order: the
    /// process, then every form, then every status history, then every field history. It returns
    /// the resolved process.
    /// </summary>
    public async Task<IProcess> AddProcessAsync(IDrawing drawing, ILocation location, ProcessInfo processInfo)
    {
      drawing.AssertNotNull(nameof(drawing));
      location.AssertNotNull(nameof(location));

      // Captured once, so the process, controller, participant, forms and histories all carry the
      // same timestamp.
      var createdDate = System.DateTimeOffset.Now;

      var (
        unresolvedProcess,
        unresolvedForms,
        unresolvedFormStatusHistories,
        unresolvedFormFieldHistories
      ) = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(
        realm =>
        {
          // Every related object is fetched by id before the write starts, so the write block only
          // adds objects.
          var realmDrawing = realm.Get<RealmDrawing>(drawing.Id);
          var realmLocation = realm.Get<RealmLocation>(location.Id);
          var realmProcessProfile = realm.Get<RealmProcessProfile>(processInfo.ProcessProfile.Id);
          // Chooses the newest current, published template for the profile's code: highest
          // ReceivedDate first, with CreatedDate breaking ties. For example, two matches with
          // equal ReceivedDate and CreatedDate 10:00 and 11:00 give the 11:00 one. First throws
          // when nothing matches, and the whole add then fails before any write.
          var realmProcessTemplate = realm.GetMany<RealmProcessTemplate>(
            x => x.Code == processInfo.ProcessProfile.ProcessTemplateCode && x.IsPublished == true && x.Current == true,
            $"Code == {processInfo.ProcessProfile.ProcessTemplateCode} && IsPublished == true && Current == true"
          ).OrderByDescending(x => x.ReceivedDate).ThenByDescending(x => x.CreatedDate).First();
          var realmCreatedByTeam = realm.Get<Data.RealmDatabase.Model.Team.RealmTeam>(CurrentTeam.Id);
          var realmCreatedByUser = realm.Get<Data.RealmDatabase.Model.User.RealmUser>(CurrentUser.Id);

          // Only templates with Optional == false produce forms here. The list is materialised
          // before the write so that the loop below iterates a fixed set.
          var nonOptionalFormTemplates = realm.All<RealmFormTemplate>()
            .Where(x => x.ProcessTemplateId == realmProcessTemplate.Id && x.Optional == false).ToList();

          // The process starts with Number = -1, an empty ClientId and NeedSync = true.
          // UpdateProcessAsync later refuses to edit any process whose NeedSync is false. A null
          // ExternalReference is stored as an empty string.
          var realmProcess = new RealmProcess
          {
            Id = _processIdGenerator.NewId(),
            CreatedDate = createdDate,
            ProcessTemplateCode = realmProcessProfile.ProcessTemplateCode,
            CreatedByUserId = realmCreatedByUser.Id,
            CreatedByUser = realmCreatedByUser,
            CreatedByTeamId = realmCreatedByTeam.Id,
            CreatedByTeam = realmCreatedByTeam,
            DrawingId = realmDrawing.Id,
            Drawing = realmDrawing,
            LocationId = realmLocation.Id,
            Location = realmLocation,
            ProcessTemplateId = realmProcessTemplate.Id,
            ProcessTemplate = realmProcessTemplate,
            ProcessProfileId = realmProcessProfile.Id,
            ProcessProfile = realmProcessProfile,
            X = processInfo.Coordinates.X,
            Y = processInfo.Coordinates.Y,
            ExternalReference = processInfo.ExternalReference ?? string.Empty,
            ClientId = string.Empty,
            Number = -1,
            NeedSync = true,
          };

          // These lists collect the objects created inside the write, so they can be converted
          // once the write has finished.
          var newForms = new List<RealmForm>();
          var newFormStatusHistories = new List<RealmFormStatusHistory>();
          var newFormFieldHistories = new List<RealmFormFieldHistory>();

          // Everything added below belongs to this one write, so the process, controller,
          // participant and forms are written as a single unit.
          realm.Write(
            () =>
            {
              // The process is added first, because the controller, the participant and every form
              // refer to it.
              realm.Add(realmProcess);
              // The controller names the current team as the controlling team, and the same team
              // and user as creator. Its id comes from the controller id generator.
              var newProcessController = new RealmProcessController
              {
                Id = _processControllerIdGenerator.NewId(),
                CreatedByUser = realmCreatedByUser,
                CreatedByUserId = realmCreatedByUser.Id,
                CreatedByTeam = realmCreatedByTeam,
                CreatedByTeamId = realmCreatedByTeam.Id,
                CreatedDate = createdDate,
                Process = realmProcess,
                ProcessId = realmProcess.Id,
                Team = realmCreatedByTeam,
                TeamId = realmCreatedByTeam.Id,
                NeedSync = true,
              };
              realm.Add(newProcessController);
              // Unlike the process and the controller, the participant gets its id from
              // Helper.IdHelper rather than from an injected generator.
              var newProcessTeamParticipant = new RealmProcessTeamParticipant
              {
                Id = Helper.IdHelper.GetNewId(),
                CreatedByUser = realmCreatedByUser,
                CreatedByUserId = realmCreatedByUser.Id,
                CreatedByTeam = realmCreatedByTeam,
                CreatedByTeamId = realmCreatedByTeam.Id,
                CreatedDate = createdDate,
                Process = realmProcess,
                ProcessId = realmProcess.Id,
                Team = realmCreatedByTeam,
                TeamId = realmCreatedByTeam.Id,
                NeedSync = true,
              };
              realm.Add(newProcessTeamParticipant);

              // The steps for each template must run in this order. The form is created first. Its
              // default status is then looked up from the same template and recorded as one status
              // history for the form. Finally, zero or more read-only field histories are added
              // for it.
              foreach (var template in nonOptionalFormTemplates)
              {
                var form = _formServiceInternal.AddForm(realm, realmProcess, template, createdDate);
                newForms.Add(form);
                var realmDefaultFormStatus = _formStatusServiceInternal.GetDefaultFormStatus(realm, template);
                var formStatusHistory = _formStatusServiceInternal.AddFormStatusHistory(realm, form, realmDefaultFormStatus, createdDate);
                newFormStatusHistories.Add(formStatusHistory);
                var formFieldHistories = _formFieldServiceInternal.AddReadOnlyFormFieldHistory(realm, realmProcess, form, createdDate);
                newFormFieldHistories.AddRange(formFieldHistories);
              }
            }
          );

          // One context serves all four conversions and is disposed when this lambda returns.
          using var conversionContext = ConversionContext.CreateNew();

          // The converted values are still unresolved here; they are resolved after the
          // Realm-thread call has returned.
          var unresolvedProcess = _processEntityConverter.Convert(realmProcess, conversionContext);
          var unresolvedForms = newForms.Select(form => _formEntityConverter.Convert(form, conversionContext)).ToList();
          var unresolvedFormStatusHistories = newFormStatusHistories.Select(history => _formStatusHistoryEntityConverter.Convert(history, conversionContext)).ToList();
          var unresolvedFormFieldHistories = newFormFieldHistories.Select(history => _formFieldHistoryEntityConverter.Convert(history, conversionContext)).ToList();
          return (unresolvedProcess, unresolvedForms, unresolvedFormStatusHistories, unresolvedFormFieldHistories);
        }
      );

      // The resolves are awaited one at a time, so listener calls follow the order in which the
      // entities were created.
      var newProcess = await unresolvedProcess.ResolveAsync();
      _processEntityCreatedListener.EntityCreated(newProcess);
      foreach (var unresolvedForm in unresolvedForms)
      {
        var entityCreated = _formEntityCreatedListener;
        entityCreated.EntityCreated(await unresolvedForm.ResolveAsync());
      }
      foreach (var unresolvedFormStatusHistory in unresolvedFormStatusHistories)
      {
        var entityCreated = _formStatusHistoryEntityCreatedListener;
        entityCreated.EntityCreated(await unresolvedFormStatusHistory.ResolveAsync());
      }
      foreach (var unresolvedFormFieldHistory in unresolvedFormFieldHistories)
      {
        var entityCreated = _formFieldHistoryEntityCreatedListener;
        entityCreated.EntityCreated(await unresolvedFormFieldHistory.ResolveAsync());
      }
      return newProcess;
    }

    public Task<IEnumerable<IProcessProfileAggregate>> GetCreatableProcessProfilesAggreagteAsync()
    {
      // Passing no subcategory means no subcategory filter is applied.
      return GetCreatableProcessProfilesAggregateWithOptionalSubcategoryAsync();
    }

    public Task<IEnumerable<IProcessProfileAggregate>> GetCreatableProcessProfilesAggreagteAsync(ISubcategory subcategory)
    {
      // Limits the result to profiles whose chosen template belongs to this subcategory.
      return GetCreatableProcessProfilesAggregateWithOptionalSubcategoryAsync(subcategory);
    }

    /// <summary>
    /// Pairs each current profile with the newest current, published template that has the same
    /// code (and the same subcategory, when one is given). Profiles with no such template are left
    /// out of the result. Each kept pair becomes an aggregate carrying the template's title, its
    /// icon, its custom-positioning flag and a draft status color.
    /// </summary>
    private Task<IEnumerable<IProcessProfileAggregate>> GetCreatableProcessProfilesAggregateWithOptionalSubcategoryAsync(
      ISubcategory? subcategory = null
    )
    {
      return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync<IEnumerable<IProcessProfileAggregate>>(
        realm =>
        {
          var profiles = realm.All<RealmProcessProfile>().Where(x => x.Current == true);

          var pairs = new List<(RealmProcessProfile, RealmProcessTemplate)>();
          // The profiles are materialised first, and a separate template query is then run for
          // each one.
          foreach (var profile in profiles.ToList())
          {
            var templates = realm.All<RealmProcessTemplate>().Where(t => t.Code == profile.ProcessTemplateCode && t.Current == true && t.IsPublished == true);
            if (subcategory != null)
            {
              // The id is read once into a local, and the query predicate compares against that
              // local.
              var subcategoryId = subcategory.Id;
              templates = templates.Where(t => t.SubcategoryId == subcategoryId);
            }
            // Sorting happens in memory after ToList, using the same newest-first rule as
            // AddProcessAsync. FirstOrDefault yields null when nothing matches.
            var template = templates.ToList().OrderByDescending(t => t.ReceivedDate).ThenByDescending(t => t.CreatedDate).FirstOrDefault();
            if (template != null)
            {
              pairs.Add((profile, template));
            }
          }

          using var conversionContext = ConversionContext.CreateNew();

          // The final ToList is needed because conversionContext is disposed when this lambda
          // returns; without it, a lazy Select would run its conversions afterwards.
          return pairs.Select(
            pair =>
            {
              var (profile, template) = pair;
              var processProfile = ConvertAndResolveRealmEntity(profile, _processProfileEntityConverter, conversionContext);

              // The draft color comes from the non-optional form template with the lowest Sort,
              // and from that template's IsDraft status with the lowest Sort. For example, form
              // templates with Sort 2 and 1 give the one with Sort 1; if its draft statuses have
              // Sort 3 and 0, the color is that of Sort 0. When either step finds nothing, an
              // empty string is passed to ToColor.
              var defaultFormTemplates = template.FormsTemplates.Where(t => t.Optional == false);
              var firstRealmFormDefinition = defaultFormTemplates.OrderBy(t => t.Sort).FirstOrDefault();
              var firstFormDefinitionDraftStatusColor = firstRealmFormDefinition?.FormStatuses
                .Where(s => s.IsDraft == true)
                .OrderBy(t => t.Sort)
                .FirstOrDefault()
                ?.Color;
              // The cast makes the Select produce IProcessProfileAggregate items, which the
              // declared return type requires.
              return (IProcessProfileAggregate)new ProcessProfileAggregate(processProfile)
              {
                ProcessTemplateTitle = template.Title, ProcessTemplateIcon = template.ProcessDisplayTemplate.Icon,
                ProcessTemplateUsingCustomPositioning = template.ProcessDisplayTemplate.CustomPositioning,
                ProcessDraftVirtualStatusColor = (firstFormDefinitionDraftStatusColor ?? string.Empty).ToColor(),
              };
            }
          ).ToList();
        }
      );
    }

    /// <summary>
    /// Returns, for every template code used by any profile (current or not), that code's newest
    /// current, published template. Each template comes with all its form templates, optional ones
    /// included, and with each form template's statuses.
    /// </summary>
    public Task<IEnumerable<IProcessTemplateInfoAggregate>> GetAllCurrentProcessTemplateInfoAsync()
    {
      return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync<IEnumerable<IProcessTemplateInfoAggregate>>(
        realm =>
        {
          var realmProcessTemplates = realm.All<RealmProcessTemplate>()
            .Where(t => t.Current == true && t.IsPublished == true).ToList();

          // Grouping by Code and keeping the newest template of each group leaves exactly one
          // template per code, so ToDictionary cannot meet a duplicate key. For example, code A
          // with ReceivedDate t1 < t2 keeps the t2 template.
          var realmProcessTemplatesDic = realmProcessTemplates
            .GroupBy(
              template => template.Code,
              (_, group) => group.OrderByDescending(t => t.ReceivedDate).ThenByDescending(t => t.CreatedDate).FirstOrDefault()
            ).ToDictionary(template => template.Code, template => template);
          // A profile whose code has no template maps to null and is filtered out. Several
          // profiles sharing one code map to the same template, which DistinctBy on Id keeps only
          // once.
          var processProfilesWithTemplates = realm.All<RealmProcessProfile>().ToList().Select(
              p => realmProcessTemplatesDic.TryGetValue(p.ProcessTemplateCode, out var template) ? template : null
            ).Where(t => t != null).DistinctBy(t => t.Id).ToList();

          using var conversionContext = ConversionContext.CreateNew();

          // Materialised with ToList for the same reason as above: the conversion context is
          // disposed when the lambda returns.
          return processProfilesWithTemplates.Select(
            realmProcessTemplate =>
            {
              var processTemplate = ConvertAndResolveRealmEntity(realmProcessTemplate, _processTemplateEntityConverter, conversionContext);
              var formTemplatesInfo = new List<IFormTemplateInfoAggregate>();
              // Every form template is included here, whether optional or not.
              foreach (var realmFormTemplate in realmProcessTemplate.FormsTemplates)
              {
                var formTemplate = ConvertAndResolveRealmEntity(realmFormTemplate, _formTemplateEntityConverter, conversionContext);
                var formStatuses = BulkConvertAndResolveRealmEntities(realmFormTemplate.FormStatuses.ToList(), _formStatusEntityConverter, conversionContext);
                formTemplatesInfo.Add(
                  new FormTemplateInfoAggregate(formTemplate)
                  {
                    FormStatuses = formStatuses,
                    FormTemplate = formTemplate,
                  }
                );
              }
              return (IProcessTemplateInfoAggregate)new ProcessTemplateInfoAggregate(processTemplate)
              {
                ProcessTemplate = processTemplate,
                FormTemplates = formTemplatesInfo,
              };
            }
          ).ToList();
        }
      );
    }

    /// <summary>
    /// Returns null when no process has this id; otherwise returns the process with its location
    /// and drawing.
    /// </summary>
    public Task<IProcessAggregate?> GetProcessFromIdAsync(string id)
    {
      return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync<IProcessAggregate?>(
        realm =>
        {
          var realmProcess = realm.Find<RealmProcess>(id);
          if (realmProcess == null)
          {
            return null;
          }
          return ConvertToProcessAggregate(realmProcess);
        }
      );
    }

    /// <summary>
    /// Finds the form by id and returns an aggregate built from the process that form belongs to.
    /// </summary>
    public Task<IProcessAggregate> GetProcessFromFormAsync(IForm form)
    {
      form.AssertNotNull(nameof(form));

      return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync<IProcessAggregate>(
        realm =>
        {
          var realmForm = realm.Find<RealmForm>(form.Id);
          return ConvertToProcessAggregate(realmForm.Process);
        }
      );
    }

    /// <summary>
    /// Reads Realm objects, so it is called only from inside a Realm-thread lambda. Location and
    /// Drawing stay null when the process has none, and every conversion shares one context.
    /// </summary>
    private IProcessAggregate ConvertToProcessAggregate(RealmProcess realmProcess)
    {
      using var conversionContext = ConversionContext.CreateNew();

      var process = ConvertAndResolveRealmEntity(realmProcess, _processEntityConverter, conversionContext);
      var realmLocation = realmProcess.Location;
      ILocation? location = null;
      if (realmLocation != null)
      {
        location = ConvertAndResolveRealmEntity(realmLocation, _locationEntityConverter, conversionContext);
      }
      var realmDrawing = realmProcess.Drawing;
      IDrawing? drawing = null;
      if (realmDrawing != null)
      {
        drawing = ConvertAndResolveRealmEntity(realmDrawing, _drawingEntityConverter, conversionContext);
      }
      return new ProcessAggregate(
        process
      )
      {
        Location = location,
        Drawing = drawing,
      };
    }

    /// <summary>
    /// Uses the same newest current, published template rule as AddProcessAsync, but with
    /// FirstOrDefault instead of First. The template is converted on the Realm thread and resolved
    /// after returning from it.
    /// </summary>
    public async Task<IProcessTemplate> GetTemplateForProfileAsync(IProcessProfile processProfile)
    {
      var unresolvedProcessTemplate = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(
        realm =>
        {
          var templates = realm.All<RealmProcessTemplate>()
            .Where(t => t.Code == processProfile.ProcessTemplateCode && t.Current == true && t.IsPublished == true).ToList();
          var realmProcessTemplate = templates.OrderByDescending(t => t.ReceivedDate).ThenByDescending(t => t.CreatedDate).FirstOrDefault();

          using var conversionContext = ConversionContext.CreateNew();
          return _processTemplateEntityConverter.Convert(realmProcessTemplate, conversionContext);
        }
      );
      return await unresolvedProcessTemplate.ResolveAsync();
    }

    /// <summary>
    /// Removes the stored process through the remover with RemovalType.OnlyUnsynced, inside a
    /// write. After that, the process object that was passed in, not one read back from the
    /// database, is reported to the deleted listener.
    /// </summary>
    public async Task RemoveProcessAsync(IProcess process)
    {
      process.AssertNotNull(nameof(process));
      await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(
        realm =>
        {
          realm.Write(() => _realmProcessRemover.Remove(realm, realm.Get<RealmProcess>(process.Id), Data.RealmDatabase.Remover.RemovalType.OnlyUnsynced));
        }
      );
      _processEntityDeletedListener.EntityDeleted(process);
    }

    /// <summary>
    /// Changes only the fields that processUpdateInfo supplies, then resolves the stored process
    /// and reports it to the updated listener. For example, Coordinates null and ExternalReference
    /// "" leave X and Y unchanged and clear the reference, while a null ExternalReference leaves
    /// the reference unchanged.
    /// </summary>
    public async Task<IProcess> UpdateProcessAsync(IProcess process, ProcessUpdateInfo processUpdateInfo)
    {
      process.AssertNotNull(nameof(process));

      var unresolvedProcess = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(
        realm =>
        {
          using var conversionContext = ConversionContext.CreateNew();

          var realmProcess = realm.Get<RealmProcess>(process.Id);
          // The update is refused with an exception when the process is missing or its NeedSync
          // flag is false.
          if (realmProcess == null || !realmProcess.NeedSync)
          {
            throw new System.Exception("Cannot update process");
          }

          realm.Write(
            () =>
            {
              if (processUpdateInfo.Coordinates.HasValue)
              {
                realmProcess.X = processUpdateInfo.Coordinates.Value.X;
                realmProcess.Y = processUpdateInfo.Coordinates.Value.Y;
              }
              if (processUpdateInfo.ExternalReference != null)
              {
                realmProcess.ExternalReference = processUpdateInfo.ExternalReference ?? string.Empty;
              }
            }
          );
          // The converted value leaves the Realm thread unresolved and is resolved at the caller's
          // await below.
          return _processEntityConverter.Convert(realmProcess, conversionContext);
        }
      );

      var updatedProcess = await unresolvedProcess.ResolveAsync();
      _processEntityUpdatedListener.EntityUpdated(updatedProcess);
      return updatedProcess;
    }

    /// <summary>
    /// Wraps a process as its root entity. Location and Drawing are filled in after construction
    /// and stay null when the process has none.
    /// </summary>
    private class ProcessAggregate : BaseAggregate<IProcess>, IProcessAggregate
    {
      public ProcessAggregate(IProcess rootEntity) : base(rootEntity)
      {
      }

      public IProcess Process => RootEntity;

      public ILocation? Location { get; set; }

      public IDrawing? Drawing { get; set; }
    }

    /// <summary>
    /// Adds to a process profile the display values taken from its chosen template, plus the draft
    /// color computed in the query above.
    /// </summary>
    private class ProcessProfileAggregate : BaseAggregate<IProcessProfile>, IProcessProfileAggregate
    {
      public ProcessProfileAggregate(IProcessProfile rootEntity) : base(rootEntity)
      {
      }

      public IProcessProfile ProcessProfile => RootEntity;

      public string ProcessTemplateTitle { get; set; }

      public string ProcessTemplateIcon { get; set; }

      public bool ProcessTemplateUsingCustomPositioning { get; set; }

      public Color ProcessDraftVirtualStatusColor { get; set; }
    }

    /// <summary>
    /// Holds a process template together with info for each of its form templates; ProcessTemplate
    /// is set to the same entity that is passed as root.
    /// </summary>
    private class ProcessTemplateInfoAggregate : BaseAggregate<IProcessTemplate>, IProcessTemplateInfoAggregate
    {
      public ProcessTemplateInfoAggregate(IProcessTemplate rootEntity) : base(rootEntity)
      {
      }

      public IProcessTemplate ProcessTemplate { get; set; }

      public IEnumerable<IFormTemplateInfoAggregate> FormTemplates { get; set; }
    }

    /// <summary>
    /// Holds a form template together with its converted statuses; FormTemplate is set to the same
    /// entity that is passed as root.
    /// </summary>
    private class FormTemplateInfoAggregate : BaseAggregate<IFormTemplate>, IFormTemplateInfoAggregate
    {
      public FormTemplateInfoAggregate(IFormTemplate rootEntity) : base(rootEntity)
      {
      }

      public IFormTemplate FormTemplate { get; set; }

      public IEnumerable<IFormStatus> FormStatuses { get; set; }
    }
  }
}
