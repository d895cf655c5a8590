/*
 * Converts a text value into a user: it loads every user from the user service and returns the
 * first one whose display name, id or email equals the text, or null when none matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Business.Contract.Model.User;
using Business.Contract.Service.User;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public class ConvertedUserListFormFieldValueSetterDecorator : BaseConvertedFormFieldValueSetterDecorator<string, IUser>
    {
        private readonly IUserService _userService;

        public ConvertedUserListFormFieldValueSetterDecorator(IFormFieldValueSetter<IUser> formFieldValueSetter, IUserService userService) : base(formFieldValueSetter)
        {
            userService.AssertNotNull(nameof(userService));

            _userService = userService;
        }

        protected override async Task<IUser?> ConvertAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, string inputValue, IDataInputInfo dataInputInfo)
        {
            var users = await _userService.GetAllUsersAsync();

            // String equality here is ordinal and case-sensitive, so an email that differs only in
            // letter case does not match. When several users match, the first in the service's
            // order wins.
            return users.FirstOrDefault(u => u.DisplayName == inputValue || u.Id == inputValue || u.Email == inputValue);
        }
    }
}
