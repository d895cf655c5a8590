/*
 * Virtual entity listing the teams and users that make up a viewer.
 */
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using System.Collections.Generic;

namespace Business.Contract.Model.Viewer
{
    public interface IViewer : IVirtualEntity
    {
        IEnumerable<ITeam> Teams { get; }
        IEnumerable<IUser> Users { get; }
    }
}
