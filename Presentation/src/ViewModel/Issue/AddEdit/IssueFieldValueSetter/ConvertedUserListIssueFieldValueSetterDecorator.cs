/*
 * Converts a text value into a user for the inner setter passed to the base. On each call it loads
 * all users from the user service and returns the first user whose display name, Id or email
 * equals the value. Nothing is cached between calls.
 */
using Business.Contract.Model.User;
using Business.Contract.Service.User;
using Common.Extension;
using Presentation.ViewModel.Issue.AddEdit.Field;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    using IssueFieldValueSetterFunc = System.Func<BaseIssueEditFieldViewModel, IEnumerable<BaseIssueEditFieldViewModel>, string, Task<IEnumerable<string>>>;
    using UserListIssueFieldValueSetterFunc = System.Func<BaseIssueEditFieldViewModel, IEnumerable<BaseIssueEditFieldViewModel>, IUser, Task>;

    public class ConvertedUserListIssueFieldValueSetterDecorator : ConvertedIssueFieldValueSetterDecoratorBase<string, IUser>
    {
        private readonly IUserService _userService;

        public ConvertedUserListIssueFieldValueSetterDecorator(IIssueFieldValueSetter<IUser> innerIssueFieldValueSetter,
            IUserService userService)
            : base(innerIssueFieldValueSetter)
        {
            userService.AssertNotNull(nameof(userService));

            _userService = userService;
        }

        protected override async Task<IUser> ConvertAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, string value)
        {
            var potentialUsers = await _userService.GetAllUsersAsync();
            // The comparison is ordinal and case-sensitive, so an email typed in different case
            // finds no user; the first user in the service's order that matches any of the three
            // properties wins, and no match yields null.
            return potentialUsers.FirstOrDefault(u => u.DisplayName == value || u.Id == value || u.Email == value);
        }
    }
}
