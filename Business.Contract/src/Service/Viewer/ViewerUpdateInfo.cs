using System.Collections.Generic;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Business.Contract.Service.Viewer
{
	/// <summary>
	/// Update informations used to modify and sync a viewer.
	/// </summary>
	public struct ViewerUpdateInfo
	{
		/// <summary>
		/// The users that should have access to the viewer
		/// </summary>
		public IEnumerable<IUser> UsersToAdd { get; set; }

		/// <summary>
		/// The teams that should have access to the viewer
		/// </summary>
		public IEnumerable<ITeam> TeamsToAdd { get; set; }
	}
}
