using System.Collections.Generic;
using Business.Contract.Model.User;

namespace Business.Contract.Service.Subscriber
{
	/// <summary>
	/// Update information used to modify subscribers.
	/// </summary>
	public struct SubscriberUpdateInfo
	{
		/// <summary>
		/// The users that should be added as subscribers
		/// </summary>
		public IEnumerable<IUser> NewSubscribers { get; set; }
	}
}
