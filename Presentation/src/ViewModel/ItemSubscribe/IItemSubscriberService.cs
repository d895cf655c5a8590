using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Subscriber;
using Business.Contract.Model.User;

namespace Presentation.ViewModel.ItemSubscribe
{
    /// <summary>
    /// Subscribers of the current item; subscribers are only added here, never removed.
    /// </summary>
    public interface IItemSubscriberService
    {
        /// <summary>
        /// Observe the subscribers
        /// </summary>
        IObservable<IEnumerable<ISubscriber>> ObserveSubscribers();

        /// <summary>
        /// Observe if user can subscribe or not.
        /// </summary>
        IObservable<bool> CanAddSubscriber { get; }

        /// <summary>
        /// Add subscribers
        /// <param name="users">Selected new subscriber</param>
        /// </summary>
        Task<IEnumerable<ISubscriber>> AddSubscribersAsync(IEnumerable<IUser> users);
    }
}
