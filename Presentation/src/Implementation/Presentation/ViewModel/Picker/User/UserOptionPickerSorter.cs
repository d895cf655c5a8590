/*
 * Orders user options so the logged-in user comes first and everyone else follows, with both
 * groups sorted by display name.
 */
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.Contract.Sorter;
using Presentation.ViewModel.Picker.User;
using System.Collections.Generic;
using System.Linq;

namespace Presentation.Implementation.Presentation.ViewModel.Picker.User
{
    public class UserOptionPickerSorter : ISorter<UserOptionViewModel>
    {
        private readonly IUserManager _userManager;

        public UserOptionPickerSorter(IUserManager userManager)
        {
            userManager.AssertNotNull(nameof(userManager));

            _userManager = userManager;
        }

        public IEnumerable<UserOptionViewModel> Sort(IEnumerable<UserOptionViewModel> values)
        {
            // A null input yields null rather than an empty sequence; the rank is 0 for the
            // logged-in user and 1 for everyone else.
            if (values == null) return null;

            return values.OrderBy(
                u => u.User.Id == _userManager?.LoggedInUser?.Id ? 0 : 1)
                .ThenBy(u => u.User.DisplayName);
        }
    }
}
