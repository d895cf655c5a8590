/*
 * Wraps a user as a picker option, taking the option's id and text from the user's id and display
 * name and exposing the image stream provider for an avatar. The user's teams are kept in a
 * dictionary keyed by team id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Common.Extension;

namespace Presentation.ViewModel.Picker.User
{
    public class UserOptionViewModel : BaseOptionViewModel
    {
        private readonly IUser _user;
        private readonly IDictionary<string, ITeam> _teams;

        public UserOptionViewModel(
            IUser user,
            IEnumerable<ITeam> teams)
        {
            user.AssertNotNull(nameof(user));
            teams.AssertNotNull(nameof(teams));

            _user = user;
            // DistinctBy keeps the first team for each Id, so ToDictionary cannot throw on
            // duplicates; teams A and B that both have id "1" leave only A.
            _teams = teams
                .DistinctBy(t => t.Id)
                .ToDictionary(t => t.Id, t => t);

        }

        public override string Id
            => _user.Id;

        public override string Text
            => _user.DisplayName;

        /// <summary>
        /// First character of DisplayName, so "Ann" gives "A"; an empty name makes Substring throw.
        /// </summary>
        public string UserInitials
            => _user.DisplayName.Substring(0, 1);

        public Func<Stream> AvatarImageProvider
            => _user.ImageStream;

        internal IUser Option
            => _user;

        internal IUser User
            => _user;

        internal IDictionary<string, ITeam> Teams
            => _teams;
    }
}
