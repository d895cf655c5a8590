/*
 * Reads and writes form statuses and form status history entries in the project Realm databases
 * and turns the Realm objects into business entities that are then resolved asynchronously. Realm
 * work runs inside ExecuteInRealmThreadAsync callbacks, where each batch is converted under a
 * fresh conversion context. Except in ObserveLatestFormStatusHistory, ResolveAsync is awaited
 * after the callback returns. New history entries are written in a Realm write transaction and
 * then passed to a created-listener. The observe methods react to the children observer's change
 * events for a form's history.
 */
using Business.Contract.Exceptions;
using Business.Contract.Manager;
using Business.Contract.Model.Category;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Service.Form;
using Business.Extension;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Business.Service.ItemStatus;
using Common.Extension;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Projection.Status;
using Data.RealmDatabase.Query;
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

namespace Business.Service.Form {
    /// <summary>
    /// The public async methods return resolved entities, while GetDefaultFormStatus and
    /// AddFormStatusHistory work directly on Realm objects in a Realm the caller passes in, so they
    /// can run inside the caller's own transaction.
    /// </summary>
    internal class FormStatusService : AbstractProjectContextedService, IFormStatusService, IFormStatusServiceInternal {
        private readonly IFormRealmHelper _formRealmHelper;
        private readonly IRealmFormStatusEvaluator _realmFormStatusEvaluator;
        private readonly IEntityConverter<RealmFormStatusHistory, IFormStatusHistory> _formStatusHistoryEntityConverter;
        private readonly IEntityConverter<RealmFormStatus, IFormStatus> _formStatusEntityConverter;
        private readonly IEntityCreatedListener<IFormStatusHistory> _formStatusHistoryEntityCreatedListener;
        /// <summary>
        /// Its events for a form trigger a fresh history query in ObserveFormStatusHistories, and
        /// its Added events supply new entries in ObserveLatestFormStatusHistory.
        /// </summary>
        private readonly IChildrenObserver<IFormStatusHistory> _formStatusHistoryChildrenObserver;
        private readonly IEntityIdGenerator<IFormStatusHistory> _formStatusHistoryIdGenerator;

        public FormStatusService(
            IBusinessContextManager businessContextManager,
            ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
            IFormRealmHelper formRealmHelper,
            IRealmFormStatusEvaluator realmFormStatusEvaluator,
            IEntityConverter<RealmFormStatusHistory, IFormStatusHistory> formStatusHistoryEntityConverter,
            IEntityConverter<RealmFormStatus, IFormStatus> formStatusEntityConverter,
            IEntityCreatedListener<IFormStatusHistory> formStatusHistoryEntityCreatedListener,
            IChildrenObserver<IFormStatusHistory> formStatusHistoryChildrenObserver,
            IEntityIdGenerator<IFormStatusHistory> formStatusHistoryIdGenerator) :
            base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService) {
            // Each dependency is checked before any field is assigned, so a missing one stops
            // construction at once.
            formRealmHelper.AssertNotNull(nameof(formRealmHelper));
            realmFormStatusEvaluator.AssertNotNull(nameof(realmFormStatusEvaluator));
            formStatusHistoryEntityConverter.AssertNotNull(nameof(formStatusHistoryEntityConverter));
            formStatusEntityConverter.AssertNotNull(nameof(formStatusEntityConverter));
            formStatusHistoryEntityCreatedListener.AssertNotNull(nameof(formStatusHistoryEntityCreatedListener));
            formStatusHistoryChildrenObserver.AssertNotNull(nameof(formStatusHistoryChildrenObserver));
            formStatusHistoryIdGenerator.AssertNotNull(nameof(formStatusHistoryIdGenerator));
            _formRealmHelper = formRealmHelper;
            _realmFormStatusEvaluator = realmFormStatusEvaluator;
            _formStatusHistoryEntityConverter = formStatusHistoryEntityConverter;
            _formStatusEntityConverter = formStatusEntityConverter;
            _formStatusHistoryEntityCreatedListener = formStatusHistoryEntityCreatedListener;
            _formStatusHistoryChildrenObserver = formStatusHistoryChildrenObserver;
            _formStatusHistoryIdGenerator = formStatusHistoryIdGenerator;
        }

        public async Task<IFormStatusHistory> AddFormStatusHistoryAsync(IForm form, FormStatusHistoryInfo historyInfo) {
            // The time is taken before the work is queued to the Realm thread, so it reflects the
            // call rather than when the queued work runs; DateTime.Now converts implicitly to a
            // DateTimeOffset with the local offset.
            var createdDate = DateTime.Now;
            // The inner await yields the unconverted-but-created entity from the Realm thread, and
            // the outer await completes its ResolveAsync once the callback has returned.
            var converted = await (await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm => {
                // Both objects are fetched by Id in this thread's Realm; if either is missing,
                // Find returns null and AddFormStatusHistory fails when it reads the null object's
                // Id.
                var realmForm = realm.Find<RealmForm>(form.Id);
                var realmFormStatus = realm.Find<RealmFormStatus>(historyInfo.FormStatus.Id);

                RealmFormStatusHistory newFormStatusHistory = null;
                // realm.Add inside AddFormStatusHistory requires an open write transaction, which
                // this Write call provides.
                realm.Write(() => {
                    newFormStatusHistory = AddFormStatusHistory(realm, realmForm, realmFormStatus, createdDate, historyInfo.Note);
                });
                // Conversion happens inside the callback because the new Realm object is only
                // usable on the thread whose Realm created it.
                using (var conversionContext = ConversionContext.CreateNew()) {
                    return _formStatusHistoryEntityConverter.Convert(newFormStatusHistory, conversionContext);
                }
            })).ResolveAsync();
            // The listener is told only after the write and resolution succeed, so an exception
            // earlier skips the notification.
            _formStatusHistoryEntityCreatedListener.EntityCreated(converted);
            return converted;
        }

        public async Task<IEnumerable<IFormStatus>> GetFormStatusesAsync(IFormTemplate formTemplate) {
            var unresolvedStatuses = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm => {
                var formStatuses = realm.GetMany<RealmFormStatus>(x => x.FormTemplateId == formTemplate.Id, $"FormTemplateId == {formTemplate.Id}");
                using (var conversionContext = ConversionContext.CreateNew()) {
                    return formStatuses
                        .Select(s => _formStatusEntityConverter.Convert(s, conversionContext))
                        .ToList();
                }
            });

            // An empty result is reported as a non-critical error instead of being thrown, and the
            // method still returns an empty collection.
            if (!unresolvedStatuses.Any()) {
                var businessSanityException = new BusinessSanityException($"No form status was found for {formTemplate}");
                NonCriticalServiceErrorTrackingService.TrackNonCriticalError(businessSanityException);
            }
            // All statuses resolve concurrently, and Task.WhenAll keeps their original order in
            // the returned array.
            return await Task.WhenAll(unresolvedStatuses.Select(u => u.ResolveAsync()));
        }

        public Task<IEnumerable<IFormStatus>> GetUsableFormStatusesInProjectAsync() {
            // Passing no subcategory means statuses from every published template are included.
            return GetUsableFormStatusesInProjectWithOptionalSubcategoryAsync();
        }

        public Task<IEnumerable<IFormStatus>> GetUsableFormStatusesInProjectAsync(ISubcategory subcategory) {
            // The explicit check keeps a null argument from silently meaning all subcategories.
            subcategory.AssertNotNull(nameof(subcategory));
            return GetUsableFormStatusesInProjectWithOptionalSubcategoryAsync(subcategory);
        }

        public IObservable<IEnumerable<IFormStatusHistory>> ObserveFormStatusHistories(IForm form) {
            // Defer builds a separate pipeline per subscriber. StartWith triggers an initial
            // query, and each change event reruns the whole query for the form. Both Switch calls
            // drop an older query or resolution still in flight once a newer one starts, so only
            // the latest list is emitted.
            return Observable.Defer(() => _formStatusHistoryChildrenObserver.ObserveChildrenOf(form)
                .Select(_ => Unit.Default)
                .StartWith(Unit.Default)
                .Select(_ => CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm => {
                    using (var conversionContext = ConversionContext.CreateNew()) {
                        // ToList materialises the Realm results before conversion.
                        return realm.All<RealmFormStatusHistory>()
                            .Where(c => c.FormId == form.Id)
                            .ToList()
                            .Select(h => _formStatusHistoryEntityConverter.Convert(h, conversionContext))
                            .ToList();
                    }
                }).ToObservable())
                .Switch()
                .Select(unresolvedHistories => Task.WhenAll(unresolvedHistories.Select(u => u.ResolveAsync())).ToObservable()).Switch());
        }

        public IObservable<IFormStatusHistory> ObserveLatestFormStatusHistory(IForm form) {
            // The first lookup reads the form's status projection from the separate projection
            // Realm; Freeze makes it readable after leaving that Realm's thread.
            return Observable.Defer(() => Task.Run(async () => {
                        var projection = await CurrentProjectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(realm => {
                                                        var currentProjection = realm.Find<RealmFormStatusProjection>(form.Id);
                                                        return currentProjection?.Freeze();
                                                    });

                        return await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm => {
                            // With a projection, its stored history Id is used; without one, the
                            // evaluator derives the current history from the form itself.
                            var history = projection != null
                                            ? realm.Find<RealmFormStatusHistory>(projection.FormStatusHistoryId)
                                            : _realmFormStatusEvaluator.EvaluateStatus(realm.Find<RealmForm>(form.Id));
                            // A form with no determinable history emits a single null value.
                            if (history is null) {
                                return null;
                            }

                            using (var conversionContext = ConversionContext.CreateNew()) {
                                // Resolution runs synchronously here, blocking the Realm thread
                                // until the entity is complete.
                                return _formStatusHistoryEntityConverter.Convert(history, conversionContext).ResolveAsync().GetAwaiter().GetResult();
                            }
                        });
                    })
                .ToObservable()
                .Merge(_formStatusHistoryChildrenObserver.ObserveChildrenOf(form).Where(x => x.Action == DependencyAction.Added)
                    .Select(x => x.Entity)));
        }

        /// <summary>
        /// The default status is the one with the lowest Sort value; for statuses with Sort 3, 1
        /// and 2 the one with Sort 1 is returned. Equal Sort values keep query order, since OrderBy
        /// is stable.
        /// </summary>
        public RealmFormStatus GetDefaultFormStatus(Realm realm, RealmFormTemplate formTemplate) {
            var formStatuses = realm.GetMany<RealmFormStatus>(x => x.FormTemplateId == formTemplate.Id, $"FormTemplateId == {formTemplate.Id}");
            // Unlike GetFormStatusesAsync, an empty status list here is an exception for the
            // caller.
            if (formStatuses.IsEmpty()) {
                throw new BusinessSanityException($"No form status was found for {formTemplate}");
            }

            return formStatuses.OrderBy(status => status.Sort).First();
        }

        /// <summary>
        /// The caller must have a write transaction open on the given Realm. The form is re-found
        /// by Id in that Realm, while the status object is used as passed and so must belong to the
        /// same Realm.
        /// </summary>
        public RealmFormStatusHistory AddFormStatusHistory(Realm realm, RealmForm realmForm, RealmFormStatus realmFormStatus, DateTimeOffset createdDate, string note = null) {
            // Creator user and team are looked up by the current Ids; if absent, the navigation
            // properties are null while the Id fields are still set. A null note is stored as an
            // empty string, and NeedSync is set to true on every new entry.
            var result = new RealmFormStatusHistory {
                Id = _formStatusHistoryIdGenerator.NewId(),

                Form = realm.Find<RealmForm>(realmForm.Id),
                FormId = realmForm.Id,
                FormStatus = realmFormStatus,
                FormStatusId = realmFormStatus.Id,
                CreatedByUser = realm.Find<Data.RealmDatabase.Model.User.RealmUser>(CurrentUser.Id),
                CreatedByUserId = CurrentUser.Id,
                CreatedByTeam = realm.Find<Data.RealmDatabase.Model.Team.RealmTeam>(CurrentTeam.Id),
                CreatedByTeamId = CurrentTeam.Id,
                CreatedDate = createdDate,
                Note = note ?? string.Empty,
                NeedSync = true
            };
            // No created-listener is notified here; only AddFormStatusHistoryAsync does that after
            // its own write.
            realm.Add(result);
            return result;
        }

        private async Task<IEnumerable<IFormStatus>> GetUsableFormStatusesInProjectWithOptionalSubcategoryAsync(ISubcategory subcategory = null) {
            var unresolvedStatuses = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm => {
                                                             var usableFormTemplateCodes = _formRealmHelper.GetCodesOfUsableFormTemplates(realm);
                                                             // Only templates whose process template is published
                                                             // are considered, optionally narrowed to the given
                                                             // subcategory inside the Realm query.
                                                             IQueryable<RealmFormTemplate> query = new ExtendedRealmQuery<RealmFormTemplate>(realm)
                                                                 .Where(t => t.ProcessTemplate.IsPublished);
                                                             if (subcategory != null) {
                                                                 query = query.Where(t => t.ProcessTemplate.SubcategoryId == subcategory.Id);
                                                             }

                                                             // The code filter runs in memory after ToList.
                                                             // Templates are grouped by code and only the newest
                                                             // is kept, by ReceivedDate and then CreatedDate: of
                                                             // two templates with the same code and received
                                                             // date, the later created one wins. The statuses of
                                                             // all kept templates are then flattened into one
                                                             // sequence.
                                                             var formStatuses = query
                                                                 .ToList()
                                                                 .Where(t => usableFormTemplateCodes.Contains(t.Code))
                                                                 .GroupBy(t => t.Code)
                                                                 .Select(g => g.OrderByDescending(t => t.ReceivedDate).ThenByDescending(t => t.CreatedDate).FirstOrDefault())
                                                                 .ToList()
                                                                 .SelectMany(t => t.FormStatuses.ToList());
                                                             using (var conversionContext = ConversionContext.CreateNew()) {
                                                                 return formStatuses
                                                                     .Select(s => _formStatusEntityConverter.Convert(s, conversionContext))
                                                                     .ToList();
                                                             }
                                                         });
            // Resolution happens after leaving the Realm thread, concurrently, with order
            // preserved.
            return await Task.WhenAll(unresolvedStatuses.Select(u => u.ResolveAsync()));
        }
    }
}
