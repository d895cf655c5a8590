/*
 * Adapts a user to a picker option, using the user's id and display name as its Id and Text, which
 * are read from the user each time.
 */
using Business.Contract.Model.User;
using Presentation.ViewModel.Picker;
using ReactiveUI;

namespace Presentation.ViewModel.User
{
    public class UserOption : ReactiveObject, IOptionViewModel
    {
        private readonly IUser _user;

        internal UserOption(IUser user)
        {
            _user = user;
        }

        public string Id => _user.Id;

        public string Text => _user.DisplayName;

        internal IUser Option => _user;

        public override string ToString()
        {
            // Defers to the user's own ToString.
            return Option.ToString();
        }
    }
}
