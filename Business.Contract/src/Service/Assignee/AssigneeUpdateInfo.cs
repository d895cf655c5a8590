using System.Collections.Generic;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Business.Contract.Service.Assignee
{
	/// <summary>
	/// Update information used to modify assignees.
	/// </summary>
	public struct AssigneeUpdateInfo
	{
		/// <summary>
		/// The team the item is assigned to.
		/// </summary>
		public ITeam AssignedTeam { get; set; }

		/// <summary>
		/// The users the item is assigned to.
		/// </summary>
		public IEnumerable<IUser> AssignedUsers { get; set; }
	}
}
