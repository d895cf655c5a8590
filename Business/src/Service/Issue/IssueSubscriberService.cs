/*
 * Creates and watches the subscriber records attached to an issue in the current project's Realm
 * database. Adding writes one record for each new subscriber inside a single write transaction on
 * the Realm thread and converts each record to an unresolved entity there. It then resolves them
 * all outside that thread and reports each one to the created listener. Observing re-queries the
 * issue's records once at subscription and again whenever the children observer signals a change.
 * Each converted list is resolved before it is emitted. Both paths use CurrentProjectContext,
 * CurrentUser and CurrentTeam from the base class.
 */
using Business.Contract.Manager;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Subscriber;
using Business.Provider;
using Business.Model.EntityConverter;
using Business.Service.ErrorTracking;
using Common.Extension;
using EntitySynchronizer.Contract.Listener;
using EntitySynchronizer.Contract.Observer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Extension;
using Data.RealmDatabase.Model.Issue;
using EntitySynchronizer.Contract.Entity;

namespace Business.Service.Issue
{
    /// <summary>
    /// Service allowing to manage subscribers of an issue.
    /// </summary>
    internal class IssueSubscriberService : AbstractProjectContextedService, IIssueSubscriberService
    {
        /// <summary>
        /// The 'issue subscriber entity' converter.
        /// </summary>
        private readonly IEntityConverter<RealmIssueSubscriber, IIssueSubscriber> _subscriberEntityConverter;

        /// <summary>
        /// The 'issue subscriber' <see cref="IChildrenObserver{TEntity}"/> instance.
        /// </summary>
        private readonly IChildrenObserver<IIssueSubscriber> _issueSubscriberChildrenObserver;

        /// <summary>
        /// A service use to generated new ids for the <see cref="IIssueSubscriber"/> entity.
        /// </summary>
        private readonly IEntityIdGenerator<IIssueSubscriber> _issueSubscriberIdGenerator;

        /// <summary>
        /// The <see cref="IEntityCreatedListener"/> of the 'issue subscriber' service.
        /// </summary>
        private readonly IEntityCreatedListener<IIssueSubscriber> _issueSubscriberEntityCreatedListener;

        /// <summary>
        /// Constructor.
        /// </summary>
        public IssueSubscriberService(IBusinessContextManager businessContextManager,
            ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService, 
            IEntityConverter<RealmIssueSubscriber, IIssueSubscriber> subscriberEntityConverter,
            IChildrenObserver<IIssueSubscriber> issueSubscriberChildrenObserver,
            IEntityIdGenerator<IIssueSubscriber> issueSubscriberIdGenerator,
            IEntityCreatedListener<IIssueSubscriber> issueSubscriberEntityCreatedListener) : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            subscriberEntityConverter.AssertNotNull(nameof(subscriberEntityConverter));
            issueSubscriberChildrenObserver.AssertNotNull(nameof(issueSubscriberChildrenObserver));
            issueSubscriberIdGenerator.AssertNotNull(nameof(issueSubscriberIdGenerator));
            issueSubscriberEntityCreatedListener.AssertNotNull(nameof(issueSubscriberEntityCreatedListener));

            _subscriberEntityConverter = subscriberEntityConverter;
            _issueSubscriberChildrenObserver = issueSubscriberChildrenObserver;
            _issueSubscriberIdGenerator = issueSubscriberIdGenerator;
            _issueSubscriberEntityCreatedListener = issueSubscriberEntityCreatedListener;
        }

        public async Task<IEnumerable<IIssueSubscriber>> AddSubscribersAsync(IIssue issue, SubscriberUpdateInfo subscriberInfo)
        {
            issue.AssertNotNull(nameof(issue));

            // Null or empty NewSubscribers returns early with an empty sequence, so no id is
            // generated, nothing is written and the listener is not called; the issue is still
            // checked first.
            if (subscriberInfo.NewSubscribers == null || !subscriberInfo.NewSubscribers.Any())
            {
                return Enumerable.Empty<IIssueSubscriber>();
            }

            // The converter is handed live Realm objects, which are only touched inside this
            // delegate; what leaves the Realm thread is a list of unresolved entities.
            var unresolvedSubscribers = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // One conversion context is shared by every subscriber of this call and is
                // disposed when the delegate returns, before any entity is resolved.
                using (var conversionContext = ConversionContext.CreateNew())
                {
                    RealmIssueSubscriber realmIssueSubscriber = null;
                    var subs = new List<IUnresolvedEntity<IIssueSubscriber>>();
                    // The whole loop runs in one write transaction, so all new records are
                    // committed together.
                    realm.Write(() =>
                    {
                        foreach (var subscriber in subscriberInfo.NewSubscribers)
                        {
                            var realmUser = realm.Get<Data.RealmDatabase.Model.User.RealmUser>(subscriber.Id);
                            // Realm's Find returns null for a missing id, so the issue, creator or
                            // team link may be null while the matching id field is still set from
                            // the in-memory values.
                            realmIssueSubscriber = new RealmIssueSubscriber()
                            {
                                Id = _issueSubscriberIdGenerator.NewId(),
                                IssueId = issue.Id,
                                Issue = realm.Find<RealmIssue>(issue.Id),
                                CreatedByUser = realm.Find<Data.RealmDatabase.Model.User.RealmUser>(CurrentUser.Id),
                                CreatedByUserId = CurrentUser.Id,
                                CreatedByTeam = realm.Find<Data.RealmDatabase.Model.Team.RealmTeam>(CurrentTeam.Id),
                                CreatedByTeamId = CurrentTeam.Id,
                                CreatedDate = DateTimeOffset.Now,
                                NeedSync = true,
                                User = realmUser,
                                UserId = realmUser.Id
                            };

                            // With update set to false, Realm throws on an existing primary key
                            // instead of overwriting it.
                            realm.Add(realmIssueSubscriber, update: false);

                            subs.Add(_subscriberEntityConverter.Convert(realmIssueSubscriber, conversionContext));
                        }
                    });

                    return subs;
                }
            });
            // All subscribers resolve concurrently once the Realm work is done, and the listener
            // runs only after every one has resolved.
            await Task.WhenAll(unresolvedSubscribers.Select(u => u.ResolveAsync()));

            // Materialising the list means the listener and the caller see the same entity
            // instances, in NewSubscribers order.
            var resolvedSubs = unresolvedSubscribers.Select(u => u.Entity).ToList();
            foreach (var resolvedSub in resolvedSubs)
            {
                _issueSubscriberEntityCreatedListener.EntityCreated(resolvedSub);
            }

            return resolvedSubs;
        }

        public IObservable<IEnumerable<IIssueSubscriber>> ObserveSubscribers(IIssue issue)
        {
            // Defer runs the factory on each subscription, so the current project context is read
            // then rather than when this method is called.
            return Observable.Defer(() =>
            {
                // Every change notification is reduced to a bare signal, and StartWith adds one at
                // subscription, so a first list is emitted without waiting for a change.
                return _issueSubscriberChildrenObserver.ObserveChildrenOf(issue)
                    .Select(_ => Unit.Default)
                    .StartWith(Unit.Default)
                    .Select(_ =>
                    {
                        // Each signal re-reads all subscribers of the issue; Switch stops
                        // forwarding an older query's result once a newer signal arrives, so only
                        // the latest snapshot moves on.
                        return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                        {
                            using (var conversionContext = ConversionContext.CreateNew())
                            {
                                // The first ToList ends the Realm query so the filtering result is
                                // in memory, and the second forces conversion now, while the
                                // conversion context is still open and the code is on the Realm
                                // thread.
                                return realm.All<RealmIssueSubscriber>()
                                    .Where(c => c.IssueId == issue.Id)
                                    .ToList()
                                    .Select(c =>
                                    {
                                        return _subscriberEntityConverter.Convert(c, conversionContext);
                                    })
                                    .ToList();
                            }
                        })
                        .ToObservable();
                    })
                    .Switch()
                    .Select(unresolvedSubscribers =>
                    {
                        // Resolution is switched too, so a slow resolve of an older snapshot is
                        // dropped once a newer list arrives; each emission is the resolved array
                        // from Task.WhenAll.
                        return Task.WhenAll(unresolvedSubscribers.Select(u => u.ResolveAsync()))
                            .ToObservable();
                    })
                    .Switch();
            });
        }
    }
}
