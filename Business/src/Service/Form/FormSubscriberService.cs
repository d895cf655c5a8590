/*
 * Manages the users subscribed to a form through the project's Realm database. Adding subscribers
 * writes one new row per requested user inside a single transaction on the realm thread. Those
 * rows are converted there, resolved after leaving that thread, and announced to a created-entity
 * listener. Observing subscribers re-queries the form's rows each time the children observer
 * reports a change, always emitting an initial list first.
 */
using Business.Contract.Manager;
using Business.Contract.Model.Form;
using Business.Contract.Model.User;
using Business.Contract.Service.Form;
using Business.Contract.Service.Subscriber;
using Business.Extension;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Common.Extension;
using Common.Reactive;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Contract.Listener;
using EntitySynchronizer.Contract.Observer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace Business.Service.Form
{
    internal class FormSubscriberService : AbstractProjectContextedService, IFormSubscriberService
    {
        private readonly IEntityConverter<RealmFormSubscriber, IFormSubscriber> _subscriberEntityConverter;
        private readonly IChildrenObserver<IFormSubscriber> _formSubscriberChildrenObserver;
        private readonly IEntityIdGenerator<IFormSubscriber> _formSubscriberIdGenerator;
        private readonly IEntityCreatedListener<IFormSubscriber> _formSubscriberEntityCreatedListener;

        public FormSubscriberService(
            IBusinessContextManager businessContextManager,
            ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
            IEntityConverter<RealmFormSubscriber, IFormSubscriber> subscriberEntityConverter,
            IChildrenObserver<IFormSubscriber> formSubscriberChildrenObserver,
            IEntityIdGenerator<IFormSubscriber> formSubscriberIdGenerator,
            IEntityCreatedListener<IFormSubscriber> formSubscriberEntityCreatedListener) :

            base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            subscriberEntityConverter.AssertNotNull(nameof(subscriberEntityConverter));
            formSubscriberChildrenObserver.AssertNotNull(nameof(formSubscriberChildrenObserver));
            formSubscriberIdGenerator.AssertNotNull(nameof(formSubscriberIdGenerator));
            formSubscriberEntityCreatedListener.AssertNotNull(nameof(formSubscriberEntityCreatedListener));

            _subscriberEntityConverter = subscriberEntityConverter;
            _formSubscriberChildrenObserver = formSubscriberChildrenObserver;
            _formSubscriberIdGenerator = formSubscriberIdGenerator;
            _formSubscriberEntityCreatedListener = formSubscriberEntityCreatedListener;
        }

        /// <summary>
        /// Returns the newly created subscribers in the same order as
        /// subscriberInfo.NewSubscribers.
        /// </summary>
        public async Task<IEnumerable<IFormSubscriber>> AddSubscribersAsync(IForm form, SubscriberUpdateInfo subscriberInfo)
        {
            form.AssertNotNull(nameof(form));

            // A null or empty list returns at once, without touching the realm or notifying the
            // listener.
            if (subscriberInfo.NewSubscribers == null || !subscriberInfo.NewSubscribers.Any())
            {
                return Enumerable.Empty<IFormSubscriber>();
            }

            // All Realm reads and writes must happen on the project's realm thread. Only the
            // unresolved converted entities come back from it.
            var unresolvedSubscribers = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(
                realm =>
                {
                    RealmFormSubscriber realmFormSubscriber;
                    using (var conversionContext = ConversionContext.CreateNew())
                    {
                        realmFormSubscriber = null;
                        var subs = new List<IUnresolvedEntity<IFormSubscriber>>();
                        // Every subscriber row is added in one write transaction, so a failure on
                        // any user leaves none of the new rows committed.
                        realm.Write(() =>
                        {
                            foreach (var subscriber in subscriberInfo.NewSubscribers)
                            {
                                // Each new subscriber's Id is used as the key of a RealmUser, and
                                // the subscriber row links to that user.
                                var realmUser = realm.Get<RealmUser>(subscriber.Id);

                                // Each row gets a fresh generated Id and records the current user
                                // and team as its creator. NeedSync set to true marks it for
                                // synchronisation.
                                realmFormSubscriber = new RealmFormSubscriber
                                {
                                    Id = _formSubscriberIdGenerator.NewId(),

                                    FormId = form.Id,
                                    Form = realm.Find<Data.RealmDatabase.Model.Form.RealmForm>(form.Id),

                                    CreatedByUser = realm.Find<RealmUser>(CurrentUser.Id),
                                    CreatedByUserId = CurrentUser.Id,
                                    CreatedByTeam = realm.Find<Data.RealmDatabase.Model.Team.RealmTeam>(CurrentTeam.Id),
                                    CreatedByTeamId = CurrentTeam.Id,
                                    CreatedDate = DateTimeOffset.Now,

                                    NeedSync = true,

                                    User = realmUser,
                                    UserId = realmUser.Id
                                };
                                realm.Add(realmFormSubscriber);

                                // Conversion happens inside the transaction while the Realm object
                                // is live. All rows share the one conversion context.
                                subs.Add(_subscriberEntityConverter.Convert(realmFormSubscriber, conversionContext));
                            }
                        });
                        return subs;
                    }
                });

            // Resolution runs after the realm thread call has returned, and all subscribers
            // resolve concurrently. The entities are read only once every resolution has
            // completed.
            await Task.WhenAll(unresolvedSubscribers.Select(u => u.ResolveAsync()));
            var subscribers = unresolvedSubscribers.Select(u => u.Entity).ToList();

            foreach (var subscriber in subscribers)
            {
                // The listener is called once per created subscriber, after resolution and in
                // input order.
                _formSubscriberEntityCreatedListener.EntityCreated(subscriber);
            }
            return subscribers;
        }

        /// <summary>
        /// Emits the form's complete subscriber list: once on subscription and again after every
        /// change reported for the form's children.
        /// </summary>
        public IObservable<IEnumerable<IFormSubscriber>> ObserveSubscribers(IForm form)
        {
            // Defer builds a fresh chain for each subscriber. StartWith triggers the initial load
            // before any change has been observed.
            return Observable.Defer(() => _formSubscriberChildrenObserver
                 .ObserveChildrenOf(form)
                 .Select(_ => Unit.Default)
                 .StartWith(Unit.Default)
                 .Select(
                     _ => CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync<List<IUnresolvedEntity<IFormSubscriber>>>(
                             realm =>
                             {
                                 // The conversion context covers one query, and every row matching
                                 // the form's Id is converted with it.
                                 using var conversionContext = ConversionContext.CreateNew();
                                 return realm.All<RealmFormSubscriber>()
                                     .Where(c => c.FormId == form.Id)
                                     .ToList()
                                     .Select(c => _subscriberEntityConverter.Convert(c, conversionContext))
                                     .ToList();
                             })
                         .ToObservable())
                 .Switch()
                 .Select(unresolvedSubscribers => Task.WhenAll(unresolvedSubscribers.Select(u => u.ResolveAsync())).ToObservable())
                 .Switch());
        }
    }
}
