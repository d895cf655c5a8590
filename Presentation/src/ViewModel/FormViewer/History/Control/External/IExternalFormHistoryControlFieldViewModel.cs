/*
 * Field view model for the external form history control. It exposes the field's template id and
 * label, template metadata and content type, and field boxes keyed by string. It also carries a
 * new-change flag, an action command, and the field's value as a string fetched asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Business.Contract.Model.Form.Field;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;

namespace Presentation.ViewModel.FormViewer.History.Control.External
{
    public interface IExternalFormHistoryControlFieldViewModel
    {
        string FormFieldTemplateId { get; }
        string FieldLabel { get; }
        
        public IFormFieldTemplateMetaData TemplateMetaData { get; }
        public FormFieldTemplateContentType ContentType { get; }
        
        IReadOnlyDictionary<string, FormViewerFieldBoxViewModel> FieldBoxes { get; }
        Task<string> GetFieldStringValueAsync();
        bool IsNewChange { get; }
        ICommand ActionCommand { get; }
    }
}
