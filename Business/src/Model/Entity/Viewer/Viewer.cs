/*
 * Holds the teams and users a viewer can see, and feeds their team names and user display names
 * into the base class's ToString text.
 */
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Model.Viewer;
using Realms;

namespace Business.Model.Entity.Viewer
{
    /// <summary>
    /// Class Viewer.
    /// </summary>
    /// <seealso cref="Business.Model.Entity.BaseVirtualEntity" />
    /// <seealso cref="Business.Contract.Model.Viewer.IViewer" />
    internal abstract class Viewer : BaseVirtualEntity,  IViewer
    {
        /// <summary>
        /// The teams
        /// </summary>
        public IEnumerable<ITeam> Teams { get; set; }
        /// <summary>
        /// The users
        /// </summary>
        public IEnumerable<IUser> Users { get; set; }

        /// <summary>
        /// Null Teams or Users print as an empty value, and a null element or null name becomes an
        /// empty slot, so teams named "A", null, "B" print as "Teams = A,,B".
        /// </summary>
        protected override IEnumerable<(string key, string value)> PropertiesToPrint
            => new[]
            {
                ("Teams", string.Join(",", Teams?.Select(t => t?.Name) ?? Enumerable.Empty<string>())),
                ("Users", string.Join(",", Users?.Select(u => u?.DisplayName) ?? Enumerable.Empty<string>())),
            };
    }
}
