/*
 * Works per entity and subscriber type. It streams an entity's subscribers and adds subscribers
 * from update info.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model;
using Business.Contract.Model.Subscriber;

namespace Business.Contract.Service.Subscriber
{
    public interface ISubscriberService<TEntity, TSubscriber> where TEntity : IEntity where TSubscriber : ISubscriber
    {
        IObservable<IEnumerable<TSubscriber>> ObserveSubscribers(TEntity entity);
        /// <summary>
        /// Returns a sequence of subscribers once the addition completes.
        /// </summary>
        Task<IEnumerable<TSubscriber>> AddSubscribersAsync(TEntity entity, SubscriberUpdateInfo subscriberInfo);
    }
}
