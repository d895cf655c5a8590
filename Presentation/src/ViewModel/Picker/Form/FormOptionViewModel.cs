/*
 * Wraps a form summary view model as a picker option, taking Id from the summary's form context
 * and Text from its template title; Option and FormSummaryViewModel both return the same wrapped
 * instance.
 */
using Business.Contract.Model.Form;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.Extension;
using Presentation.ViewModel.Form.Summary;

namespace Presentation.ViewModel.Picker.Form
{
    public class FormOptionViewModel : ReactiveUI.ReactiveObject, IOptionViewModel
    {
        private readonly FormSummaryViewModel _formSummaryViewModel;

        public FormOptionViewModel(
            FormSummaryViewModel formSummaryViewModel)
        {
            _formSummaryViewModel = formSummaryViewModel;
        }

        public string Id => _formSummaryViewModel.Context.Form.Id;

        public string Text => _formSummaryViewModel.TemplateTitle;

        public FormSummaryViewModel Option => _formSummaryViewModel;

        public FormSummaryViewModel FormSummaryViewModel => _formSummaryViewModel;
    }
}
