/*
 * Lets the user fill a user-list form field by picking from a modal user picker, then writes or
 * clears the field through the value setter resolved for IUser. PickAndSetAsync rejects other
 * content types, captures the picker's first action before presenting the modal, waits for the
 * picker to be hidden, and only then acts on the result. It returns false on cancel and otherwise
 * the result of the set or clear call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Service.Form;
using Business.Contract.Service.User;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor;
using Presentation.ViewModel.Picker.User;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.User;
using ReactiveUI;

namespace Presentation.ViewModel.FormViewer.Control.FieldPickerSetter
{
    public class UserListFieldPickerSetter : BaseFieldPickerSetter
    {
        private readonly INavigationService _navigationService;
        private readonly Func<UserPickerViewModel.UserPickerOptions?, UserPickerViewModel>
            _userPickerViewModelFactory;

        public UserListFieldPickerSetter(ILogger logger, IFormFieldValueSetterResolver formFieldValueSetterResolver,
            INavigationService navigationService,
            Func<UserPickerViewModel.UserPickerOptions?, UserPickerViewModel> userPickerViewModelFactory)
            : base(logger, formFieldValueSetterResolver)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            userPickerViewModelFactory.AssertNotNull(nameof(userPickerViewModelFactory));

            _navigationService = navigationService;
            _userPickerViewModelFactory = userPickerViewModelFactory;
        }

        public override async Task<bool> PickAndSetAsync(FormFieldWrapper currentFieldWrapper,
            IEnumerable<FormFieldWrapper> allFieldWrappers)
        {
            // A content type other than UserList throws instead of returning false, so callers
            // must route only user-list fields here.
            if (currentFieldWrapper.FormFieldTemplate.ContentType != FormFieldTemplateContentType.UserList)
            {
                throw new Exception("Wrong form field content type.");
            }

            // All three selection modes are combined, so the pick can be a user, a team or a team
            // profile.
            var userPickerViewModel = _userPickerViewModelFactory(
                UserPickerViewModel.UserPickerOptions.From(
                    selectionMode: UserPickerViewModel.SelectionMode.ByUser |
                                   UserPickerViewModel.SelectionMode.ByTeam |
                                   UserPickerViewModel.SelectionMode.ByTeamProfile));
            // The first action is captured from before the modal is presented, so an action
            // emitted during presentation is still observed.
            var actionTask = userPickerViewModel.ActionObservable
                .FirstAsync().ToTask();

            await _navigationService.PresentModalAsync(userPickerViewModel);

            var actionResult = await actionTask;

            // Waiting for IsShown to become false lets the modal finish closing before the field
            // is written; WhenAnyValue emits the current value first, so if it is already false
            // the wait ends at once.
            await userPickerViewModel.WhenAnyValue(x => x.IsShown)
                .Where(x => !x)
                .FirstOrDefaultAsync();

            if (actionResult.Action == DataInputResultAction.Cancel)
            {
                return false;
            }

            // The setter is resolved only after a non-cancel action, keyed by the field's template
            // and the IUser value type.
            var formFieldValueSetter =
                FormFieldValueSetterResolver
                    .GetFormFieldValueSetter<IUser>(currentFieldWrapper.FormFieldTemplate);

            // Set writes the picked option as manual input, and any other non-cancel action clears
            // the field; both return the setter's bool result.
            return actionResult.Action == DataInputResultAction.Set
                ? await formFieldValueSetter
                    .SetFieldValueAsync(currentFieldWrapper.Form,
                        currentFieldWrapper, allFieldWrappers, actionResult.Value.Option,
                        DataInputInfo.Manual)
                : await formFieldValueSetter
                    .ClearFieldValueAsync(
                        currentFieldWrapper.Form,
                        currentFieldWrapper, allFieldWrappers, DataInputInfo.Manual);
        }
    }
}
