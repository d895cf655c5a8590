/*
 * Picks a template per item: the multi-line template only when the item implements
 * IMultiLineTextField and reports IsMultiLine as true, otherwise the single-line one.
 */
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public class MultiLineTextFieldDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SingleLineTextFieldDataTemplate { get; set; }

        public DataTemplate MultiLineTextFieldDataTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is IMultiLineTextField textField && textField.IsMultiLine)
            {
                return MultiLineTextFieldDataTemplate;
            }

            // Reached for null, for items of other types and for single-line fields alike, since
            // the type pattern fails on null.
            return SingleLineTextFieldDataTemplate;
        }
    }
}
