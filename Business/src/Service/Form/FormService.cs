/*
 * Creates forms in the current project's Realm database, reads forms and form templates back as
 * contract models, and exposes observables over them. Realm work runs inside
 * ExecuteInRealmThreadAsync, where entity converters turn Realm objects into unresolved entities
 * that are awaited with ResolveAsync once the realm lambda has returned. AddFormAsync first
 * computes a rank, then writes the form, its team participants, its default status history and its
 * read-only field history in one Realm write. After that it resolves each new entity and reports
 * it to its creation listener, in the order form, status history, field histories. AddForm is also
 * exposed with a caller-supplied realm and expects the caller to have opened the write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Exceptions;
using Business.Contract.Exceptions.Service;
using Business.Contract.Manager;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Process;
using Business.Contract.Service.Form;
using Business.Extension;
using Business.Helper;
using Business.Model;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Contract.Listener;
using EntitySynchronizer.Contract.Observer;
using Realms;
using ReactiveUI;

namespace Business.Service.Form
{
    // Before System.Linq, whose DistinctBy would hide this one.
    using Common.Extension;

    /// <summary>
    /// Implements both the public and the internal form service interfaces; only AddForm takes
    /// Realm objects and a realm directly, and every other public member returns contract models.
    /// </summary>
    internal class FormService : AbstractProjectContextedService, IFormService, IFormServiceInternal
    {

        /// <summary>
        /// The status and field services write history records inside AddFormAsync's transaction,
        /// the realm helper chooses which template codes are usable, and the rank helper turns the
        /// existing ranks plus an insertion position into a new rank.
        /// </summary>
        private readonly IFormStatusServiceInternal _formStatusServiceInternal;
        private readonly IFormFieldServiceInternal _formFieldServiceInternal;
        private readonly IFormRealmHelper _formRealmHelper;
        private readonly IFormRankHelper _formRankHelper;

        /// <summary>
        /// Convert returns an unresolved entity that must still be awaited with ResolveAsync; each
        /// call site shares one ConversionContext across all conversions it performs.
        /// </summary>
        private readonly IEntityConverter<RealmForm, IForm> _formEntityConverter;
        private readonly IEntityConverter<RealmFormTemplate, IFormTemplate> _formTemplateEntityConverter;
        private readonly IEntityConverter<RealmFormPageTemplate, IFormPageTemplate> _formPageTemplateEntityConverter;
        private readonly IEntityConverter<Data.RealmDatabase.Model.Process.RealmProcessTemplate, Contract.Model.Process.IProcessTemplate> _processTemplateEntityConverter;
        private readonly IEntityConverter<RealmFormStatusHistory, IFormStatusHistory> _formStatusHistoryEntityConverter;
        private readonly IEntityConverter<RealmFormFieldHistory, IFormFieldHistory> _formFieldHistoryEntityConverter;

        /// <summary>
        /// Notified only after resolution in AddFormAsync, and only after the Realm write has
        /// committed.
        /// </summary>
        private readonly IEntityCreatedListener<IForm> _formEntityCreatedListener;
        private readonly IEntityCreatedListener<IFormStatusHistory> _formStatusHistoryEntityCreatedListener;
        private readonly IEntityCreatedListener<IFormFieldHistory> _formFieldHistoryEntityCreatedListener;

        /// <summary>
        /// Supplies the stream of child events for a process, which ObserveForms combines with its
        /// search query.
        /// </summary>
        private readonly IChildrenObserver<IForm> _formChildrenObserver;

        /// <summary>
        /// Generates form ids only; team participant ids come from IdHelper.GetNewId instead.
        /// </summary>
        private readonly IEntityIdGenerator<IForm> _formIdGenerator;

        /// <summary>
        /// Handed back unchanged by ObserveCreatedForms, so every caller shares the same stream.
        /// </summary>
        private readonly IObservable<IForm> _formCreationObservable;

        public FormService(
            IBusinessContextManager businessContextManager,
            ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
            IFormStatusServiceInternal formStatusServiceInternal,
            IFormFieldServiceInternal formFieldServiceInternal,
            IFormRealmHelper formRealmHelper,
            IFormRankHelper formRankHelper,

            IEntityConverter<RealmForm, IForm> formEntityConverter,
            IEntityConverter<RealmFormTemplate, IFormTemplate> formTemplateEntityConverter,
            IEntityConverter<RealmFormPageTemplate, IFormPageTemplate> formPageTemplateEntityConverter,
            IEntityConverter<Data.RealmDatabase.Model.Process.RealmProcessTemplate, Contract.Model.Process.IProcessTemplate> processTemplateEntityConverter,
            IEntityConverter<RealmFormStatusHistory, IFormStatusHistory> formStatusHistoryEntityConverter,
            IEntityConverter<RealmFormFieldHistory, IFormFieldHistory> formFieldHistoryEntityConverter,
            IEntityCreatedListener<IForm> formEntityCreatedListener,
            IEntityCreatedListener<IFormStatusHistory> formStatusHistoryEntityCreatedListener,
            IEntityCreatedListener<IFormFieldHistory> formFieldHistoryEntityCreatedListener,
            IChildrenObserver<IForm> formChildrenObserver,
            IEntityIdGenerator<IForm> formIdGenerator,
            IObservable<IForm> formCreationObservable
        ) : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            // All dependencies are checked before any field is assigned, so a missing one fails
            // construction outright rather than leaving a partly built service.
            formStatusServiceInternal.AssertNotNull(nameof(formStatusServiceInternal));
            formFieldServiceInternal.AssertNotNull(nameof(formFieldServiceInternal));
            formRealmHelper.AssertNotNull(nameof(formRealmHelper));
            formRankHelper.AssertNotNull(nameof(formRankHelper));

            formEntityConverter.AssertNotNull(nameof(formEntityConverter));
            formTemplateEntityConverter.AssertNotNull(nameof(formTemplateEntityConverter));
            formPageTemplateEntityConverter.AssertNotNull(nameof(formPageTemplateEntityConverter));
            processTemplateEntityConverter.AssertNotNull(nameof(processTemplateEntityConverter));
            formStatusHistoryEntityConverter.AssertNotNull(nameof(formStatusHistoryEntityConverter));
            formFieldHistoryEntityConverter.AssertNotNull(nameof(formFieldHistoryEntityConverter));

            formEntityCreatedListener.AssertNotNull(nameof(formEntityCreatedListener));
            formStatusHistoryEntityCreatedListener.AssertNotNull(nameof(formStatusHistoryEntityCreatedListener));
            formFieldHistoryEntityCreatedListener.AssertNotNull(nameof(formFieldHistoryEntityCreatedListener));

            formChildrenObserver.AssertNotNull(nameof(formChildrenObserver));
            formIdGenerator.AssertNotNull(nameof(formIdGenerator));
            formCreationObservable.AssertNotNull(nameof(formCreationObservable));

            _formStatusServiceInternal = formStatusServiceInternal;
            _formFieldServiceInternal = formFieldServiceInternal;
            _formRealmHelper = formRealmHelper;
            _formRankHelper = formRankHelper;

            _formEntityConverter = formEntityConverter;
            _formTemplateEntityConverter = formTemplateEntityConverter;
            _formPageTemplateEntityConverter = formPageTemplateEntityConverter;
            _processTemplateEntityConverter = processTemplateEntityConverter;
            _formStatusHistoryEntityConverter = formStatusHistoryEntityConverter;
            _formFieldHistoryEntityConverter = formFieldHistoryEntityConverter;

            _formEntityCreatedListener = formEntityCreatedListener;
            _formStatusHistoryEntityCreatedListener = formStatusHistoryEntityCreatedListener;
            _formFieldHistoryEntityCreatedListener = formFieldHistoryEntityCreatedListener;

            _formChildrenObserver = formChildrenObserver;
            _formIdGenerator = formIdGenerator;
            _formCreationObservable = formCreationObservable;
        }

        /// <summary>
        /// A null linkedForm places the new form after every existing form of the process;
        /// otherwise it goes just after linkedForm.
        /// </summary>
        public async Task<IForm> AddFormAsync(IProcess process, IFormTemplate formTemplate, IForm linkedForm)
        {
            // Captured once so the form, its participants, its status history and its field
            // histories all carry the same timestamp.
            DateTimeOffset createdDate = DateTimeOffset.Now;

            (IUnresolvedEntity<IForm>, IUnresolvedEntity<IFormStatusHistory>, List<IUnresolvedEntity<IFormFieldHistory>>) newObjects = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // First, figure out the rank we need to assign the new form based on what user selected and all forms related to this process
                decimal newFormRank = CalculateRank(process, linkedForm);

                // Find realm object references
                RealmProcess realmProcess = realm.Find<Data.RealmDatabase.Model.Process.RealmProcess>(process.Id);
                // Find returns null for an unknown id; that null reaches AddForm, whose
                // AssertNotNull check then fails inside the write.
                RealmFormTemplate realmFormTemplate = realm.Find<RealmFormTemplate>(formTemplate.Id);

                // Declared outside Write so the write lambda can assign them and the conversion
                // that follows the write can read them.
                RealmForm? newForm = null;
                RealmFormStatusHistory? newFormStatusHistory = null;
                List<RealmFormFieldHistory> newFormFieldHistories = new List<RealmFormFieldHistory>();

                // A single write so that the form, its participants and both kinds of history are
                // committed together.
                realm.Write(() =>
                {
                    // Actually add the form realm object(s)
                    newForm = this.AddForm(realm, realmProcess, realmFormTemplate, createdDate, newFormRank);

                    // Add form history
                    RealmFormStatus defaultFormStatus = _formStatusServiceInternal.GetDefaultFormStatus(realm, realmFormTemplate);
                    // Every new form starts its status history at the template's default status.
                    newFormStatusHistory = _formStatusServiceInternal.AddFormStatusHistory(realm, newForm, defaultFormStatus, createdDate);

                    // Read only form may add form field history immediately since form is immediately finished "collecting"
                    IReadOnlyList<RealmFormFieldHistory> readOnlyFormFieldHistory = _formFieldServiceInternal.AddReadOnlyFormFieldHistory(realm, realmProcess, newForm, createdDate);
                    // Collected here so they can be converted after the write and reported to
                    // listeners one by one.
                    newFormFieldHistories.AddRange(readOnlyFormFieldHistory);
                });

                // Convert the realm models to normal models (Note: We don't "wait" for them to resolve references completely because the new form will have no relationship/references yet.  The only reference an added form could have is its process which we already have).
                using ConversionContext conversionContext = ConversionContext.CreateNew();
                // Conversion stays inside the realm lambda because the Realm objects are only
                // usable on that thread; the context is disposed when the lambda returns.
                var convertedNewForm = _formEntityConverter.Convert(newForm, conversionContext);
                var convertedNewFormStatusHistory = _formStatusHistoryEntityConverter.Convert(newFormStatusHistory, conversionContext);
                var convertedNewFormFieldHistory = newFormFieldHistories.Select(history => _formFieldHistoryEntityConverter.Convert(history, conversionContext)).ToList();

                return (convertedNewForm, convertedNewFormStatusHistory, convertedNewFormFieldHistory);
            });
            
            // Resolution runs after leaving the realm thread; the awaits are sequential, so
            // listeners always see the form before any of its histories.
            IForm resolvedNewForm = await newObjects.Item1.ResolveAsync();
            _formEntityCreatedListener.EntityCreated(resolvedNewForm);

            IFormStatusHistory resolvedFormStatusHistory = await newObjects.Item2.ResolveAsync();
            _formStatusHistoryEntityCreatedListener.EntityCreated(resolvedFormStatusHistory);

            // If one resolve throws, later histories are never reported even though the write has
            // already committed.
            foreach (IUnresolvedEntity<IFormFieldHistory> unresolvedFieldHistory in newObjects.Item3)
            {
                IFormFieldHistory resolvedFormHistory = await unresolvedFieldHistory.ResolveAsync();
                _formFieldHistoryEntityCreatedListener.EntityCreated(resolvedFormHistory);
            }

            return resolvedNewForm;
        }

        /// <summary>
        /// Returns one aggregate per template whose code is usable, paired with its process
        /// template; a template that fails to convert is tracked as a non-critical error and
        /// skipped, so the result may be shorter than the template list or empty.
        /// </summary>
        public Task<IEnumerable<IFormTemplateInfoAggregate>> GetAllFormTemplateInfoAsync()
        {
            return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                ISet<string> distinctUsableForms = _formRealmHelper.GetCodesOfUsableFormTemplates(realm);

                List<IFormTemplateInfoAggregate> ret = new List<IFormTemplateInfoAggregate>();

                // A code matched by several templates contributes each of them, and a code with no
                // template contributes nothing.
                IEnumerable<RealmFormTemplate> realmFormTemplates = distinctUsableForms.SelectMany(c => realm.Search<RealmFormTemplate>(t => t.Code == c));

                using ConversionContext conversionContext = ConversionContext.CreateNew();
                foreach (RealmFormTemplate realmFormTemplate in realmFormTemplates)
                {
                    try
                    {
                        // Unlike the Convert-then-ResolveAsync pattern used elsewhere, this helper
                        // returns resolved models directly inside the realm lambda.
                        IFormTemplate resolveFormTemplate = ConvertAndResolveRealmEntity(realmFormTemplate, _formTemplateEntityConverter, conversionContext);
                        IProcessTemplate resolvedProcessTemplate = ConvertAndResolveRealmEntity(realmFormTemplate.ProcessTemplate, _processTemplateEntityConverter, conversionContext);

                        ret.Add(new FormTemplateInfoAggregate(resolveFormTemplate, resolvedProcessTemplate));
                    }
                    catch (Exception ex)
                    {
                        FormServiceException e = new FormServiceException($"Failed to get form template or its parent process template of {realmFormTemplate}", ex);
                        NonCriticalServiceErrorTrackingService.TrackNonCriticalError(e);
                    }
                }
                
                // The cast makes the lambda's result type IEnumerable, because a Task of List
                // would not convert to the declared Task of IEnumerable.
                return (IEnumerable<IFormTemplateInfoAggregate>) ret;
            });
        }

        public Task<IFormAggregate> GetFormFromIdAsync(string formId)
        {
            // Rejects a null id before any Realm work starts.
            formId.AssertNotNull(nameof(formId));

            return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                using ConversionContext conversionContext = ConversionContext.CreateNew();
                RealmForm? realmForm = realm.Find<RealmForm>(formId);
                IForm convertedForm = ConvertAndResolveRealmEntity(realmForm, _formEntityConverter, conversionContext);

                // Cast for the same reason as in GetAllFormTemplateInfoAsync: the lambda must
                // yield the interface type for the returned task to match.
                return (IFormAggregate) new FormAggregate(convertedForm);
            });
        }

        /// <summary>
        /// Wraps a single form; the base receives the same form that the Form property exposes.
        /// </summary>
        private class FormAggregate : BaseAggregate<IForm>, IFormAggregate
        {
            public FormAggregate(IForm form) : base(form)
            {
                Form = form;
            }

            public IForm Form { get; }
        }

        /// <summary>
        /// Pairs a form template with its process template; the base aggregate is keyed on the form
        /// template.
        /// </summary>
        private class FormTemplateInfoAggregate : BaseAggregate<IFormTemplate>, IFormTemplateInfoAggregate
        {
            public FormTemplateInfoAggregate(IFormTemplate formTemplate, IProcessTemplate processTemplate) : base(formTemplate)
            {
                FormTemplate = formTemplate;
                ProcessTemplate = processTemplate;
            }

            public IFormTemplate FormTemplate { get; }

            public IProcessTemplate ProcessTemplate { get; }
        }

        /// <summary>
        /// Converts the page templates of one form template inside the realm lambda, then resolves
        /// them all concurrently outside it.
        /// </summary>
        public async Task<IEnumerable<IFormPageTemplate>> GetFormPageTemplatesAsync(IFormTemplate formTemplate)
        {
            var unresolvedFormPageTemplates = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // Materialised with ToList so the query finishes inside the realm lambda before
                // conversion starts.
                List<RealmFormPageTemplate> realmFormPageTemplates = realm.All<RealmFormPageTemplate>().Where(t => t.FormTemplateId == formTemplate.Id).ToList();

                using ConversionContext conversionContext = ConversionContext.CreateNew();
                return realmFormPageTemplates.Select(t =>
                {
                    return _formPageTemplateEntityConverter.Convert(t, conversionContext);
                }).ToList();
            });

            // No page templates is treated as a data inconsistency and tracked, but it is not
            // thrown; the caller then receives an empty result.
            if (unresolvedFormPageTemplates.IsEmpty())
            {
                var e = new BusinessSanityException($"No form page template was found for {formTemplate}");
                NonCriticalServiceErrorTrackingService.TrackNonCriticalError(e);
            }

            // Task.WhenAll returns results in the same order as the query, not in the order in
            // which they finish resolving.
            return await Task.WhenAll(unresolvedFormPageTemplates.Select(u => u.ResolveAsync()));
        }

        /// <summary>
        /// Same pattern as GetFormPageTemplatesAsync, keyed on process template id, but without the
        /// empty-result check.
        /// </summary>
        public async Task<IEnumerable<IFormTemplate>> GetFormTemplatesAsync(IProcessTemplate processTemplate)
        {
            var unresolvedFormTemplates = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                List<RealmFormTemplate> realmFormTemplates = realm.All<RealmFormTemplate>()
                    .Where(t => t.ProcessTemplateId == processTemplate.Id).ToList();

                using ConversionContext conversionContext = ConversionContext.CreateNew();
                return realmFormTemplates.Select(t =>
                {
                    return _formTemplateEntityConverter.Convert(t, conversionContext);
                }).ToList();
            });

            return await Task.WhenAll(unresolvedFormTemplates.Select(u => u.ResolveAsync()));
        }

        /// <summary>
        /// Not filtered by process; subscribers receive every created form that this stream
        /// carries.
        /// </summary>
        public IObservable<IForm> ObserveCreatedForms()
        {
            return _formCreationObservable;
        }

        /// <summary>
        /// Defer postpones both the child-event subscription and the search until someone
        /// subscribes, and repeats them for each new subscriber.
        /// </summary>
        public IObservable<IEnumerable<IForm>> ObserveForms(IProcess process)
        {

            return Observable.Defer(() =>
            {
                IObservable<IEntityChild<IForm>> formChildObservable = _formChildrenObserver.ObserveChildrenOf(process);

                return CreateEntityEventAwareObservableEntityCollection(
                    () => SimpleRealmSearchAndBulkConvertAsync<RealmForm, IForm>(f => f.ProcessId == process.Id, _formEntityConverter),
                    formChildObservable
                );
            });
        }
        /// <summary>
        /// Emits a single count and then completes, because a task converted to an observable
        /// yields one value; later changes are not pushed to subscribers.
        /// </summary>
        public IObservable<int> ObserveInaccessibleFormCount(IProcess process)
        {

            return Observable.Defer(() =>
            {
                return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                {
                    // Counts the inaccessible-form rows stored for this process, for example three
                    // rows with this ProcessId give 3.
                    var realmInaccessibleForms = realm.All<RealmInaccessibleFormPercentageComplete>().Where(f => f.ProcessId == process.Id).ToList();

                    return realmInaccessibleForms.Count;
                }).ToObservable().Replay(1).RefCount();

            });
        }

        /// <summary>
        /// Must run inside an open write on the given realm, because it calls realm.Add; a null
        /// rank falls back to the template's Sort value, for example Sort 3 gives Rank 3.
        /// </summary>
        public RealmForm AddForm(Realm realm, RealmProcess process, RealmFormTemplate formTemplate, DateTimeOffset createdDate, decimal? rank = null)
        {
            process.AssertNotNull(nameof(process));
            formTemplate.AssertNotNull(nameof(formTemplate));

            // The profile is matched on both process profile id and template code; when none
            // matches, FormProfile and FormProfileId are left null.
            RealmFormProfile? formProfile = realm.GetAny<RealmFormProfile>(x => x.ProcessProfileId == process.ProcessProfile.Id && x.FormTemplateCode == formTemplate.Code, $"ProcessProfileId == {process.ProcessProfile.Id} && FormTemplateCode == {formTemplate.Code}");
            RealmFormTemplate realmFormTemplate = realm.Get<RealmFormTemplate>(formTemplate.Id);
            RealmProcess realmProcess = realm.Get<RealmProcess>(process.Id);
            // The current user and team are recorded as creators on the form and on every
            // participant row.
            RealmUser realmCreatedByUser = realm.Get<RealmUser>(CurrentUser.Id);
            RealmTeam realmCreatedByTeam = realm.Get<RealmTeam>(CurrentTeam.Id);


            // Each relation is set both as an object link and as a plain id field, and NeedSync is
            // set on the form and on each participant.
            var newForm = new RealmForm
            {
                Id = _formIdGenerator.NewId(),
                CreatedDate = createdDate,
                Process = realmProcess,
                ProcessId = realmProcess.Id,
                FormTemplate = realmFormTemplate,
                FormTemplateCode = realmFormTemplate.Code,
                FormTemplateId = formTemplate.Id,
                FormProfile = formProfile,
                FormProfileId = formProfile?.Id,
                CreatedByUser = realmCreatedByUser,
                CreatedByUserId = realmCreatedByUser.Id,
                CreatedByTeam = realmCreatedByTeam,
                CreatedByTeamId = realmCreatedByTeam.Id,
                Rank = rank ?? formTemplate.Sort,
                NeedSync = true
            };

            // Provide access to all form participants - create
            RealmTeam? childTeam = realmProcess.Controllers.ToList()
                .OrderByDescending(c => c.ReceivedDate.GetValueOrDefault(DateTimeOffset.MaxValue))
                .ThenByDescending(c => c.CreatedDate)
                .FirstOrDefault()?.Team;

            // The controller chosen above is the one with the latest ReceivedDate, where a
            // controller that has no ReceivedDate counts as MaxValue and therefore wins, with ties
            // going to the latest CreatedDate. Its team joins the creator team, nulls are removed
            // and duplicate ids collapse, so one or two participants are made. For example, if the
            // chosen team is the creator team, only one participant results.
            IEnumerable<RealmFormTeamParticipant> teams = new[] { realmCreatedByTeam, childTeam }.Where(t => t != null).DistinctBy(t => t.Id)
                .Select(team => new RealmFormTeamParticipant
                {
                    Id = IdHelper.GetNewId(),
                    CreatedByUser = realmCreatedByUser,
                    CreatedByUserId = realmCreatedByUser.Id,
                    CreatedByTeam = realmCreatedByTeam,
                    CreatedByTeamId = realmCreatedByTeam.Id,
                    CreatedDate = createdDate,
                    Form = newForm,
                    FormId = newForm.Id,
                    Team = team,
                    TeamId = team.Id,
                    NeedSync = true
                });

            // With update: false, an object whose primary key already exists makes Add throw
            // instead of overwriting it.
            realm.Add(newForm, update: false);
            // The participant sequence is lazy, so participant ids are generated during this loop;
            // enumerating it a second time would build a new set of participant objects.
            foreach (RealmFormTeamParticipant team in teams)
            {
                realm.Add(team, update: false);
            }

            return newForm;
        }

        /// <summary>
        /// Loads the ranks of every form in the process in ascending order and turns linkedForm
        /// into a 1-based insertion position that the rank helper uses.
        /// </summary>
        private decimal CalculateRank(IProcess process, IForm linkedForm)
        {
            // Runs before AddFormAsync's write, so the list holds only the forms that already
            // exist and never the new one.
            List<(string FormId, decimal Rank)> formRankTuples = ExecuteInProjectRealm(realm =>
            {
                return realm.Search<Data.RealmDatabase.Model.Form.RealmForm>(f => f.ProcessId == process.Id)
                    .Select((RealmForm f) => (FormId: f.Id, Rank: f.Rank)).OrderBy(x => x.Rank).ToList();
            });

            // With ranks [1, 2, 3] and a linked form at index 1, the position is 2; with no linked
            // form it is 3. A linked form that is not in the list gives index -1, which becomes
            // position 0.
            int linkedFormRank = linkedForm == null ? formRankTuples.Count : formRankTuples.FindIndex(x => x.FormId == linkedForm.Id) + 1;
            return _formRankHelper.CalculateFormRank(formRankTuples.Select(x => x.Rank), linkedFormRank);
        }
    }
}
