/*
 * Wraps a form status so a picker can show it as an option: Id and Text come from the wrapped
 * status, and only this assembly can create the wrapper or read the status back.
 */
using Business.Contract.Model.Form.FormStatus;
using EntitySynchronizer.Contract.Entity;
using Presentation.ViewModel.Picker;
using ReactiveUI;

namespace Presentation.ViewModel.FormViewer
{
    public partial class FormStatusOption : ReactiveObject, IOptionViewModel
    {
        private readonly IFormStatus _option;
        internal FormStatusOption(IFormStatus option)
        {
            _option = option;
        }

        public string Id => _option.Id;
        public string Text => _option.Title;

        /// <summary>
        /// Lets code in this assembly get back the wrapped status once the user has picked an
        /// option.
        /// </summary>
        internal IFormStatus Option => _option;
        public override string ToString() => Option.ToString();
    }
}
