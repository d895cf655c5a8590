/*
 * Builds the template that renders a linked-checkboxes field in the inline editor: each instance
 * wraps a LinkedCheckboxesEditorContentView in a styled field view and binds its enabled state,
 * label, mandatory flag and items to the field's view model.
 */
using DynamicData.Binding;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using ReactiveUI.Validation.Contracts;
using ReactiveUI.Validation.Extensions;
using Rg.Plugins.Popup.Extensions;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Core;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
        /// <summary>
        /// Returns a template rather than a view, so a fresh field view and editor are built each
        /// time the template is applied.
        /// </summary>
        private DataTemplate CreateLinkedCheckboxesFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var fieldContentView = new BaseContentView<FormViewerInlineLinkedCheckboxesFieldViewModel>
                {
                    StyleId = "This_FormViewerInlineLinkedCheckboxesFieldContentView"
                };

                object style = null;
                // A key in this view's own resources wins over the application's; if neither has
                // the key, the default style stays.
                if ((Resources != null && Resources.TryGetValue("FieldContentView", out style))
                    || (Application.Current != null && Application.Current.Resources.TryGetValue("FieldContentView", out style)))
                {
                    fieldContentView.Style = (Style)style;
                }

                var editor = new LinkedCheckboxesEditorContentView();
                // These paths resolve against the binding context the editor inherits from
                // fieldContentView.
                editor.SetBinding(VisualElement.IsEnabledProperty, "IsEditable");
                editor.SetBinding(LinkedCheckboxesEditorContentView.FieldLabelProperty, "FieldLabel");
                editor.SetBinding(LinkedCheckboxesEditorContentView.IsMandatoryProperty, "IsMandatory");
                editor.SetBinding(LinkedCheckboxesEditorContentView.ItemsSourceProperty, "LinkedCheckboxes");
                // The item template is set once, not bound, and is built with the enclosing field
                // view passed in.
                editor.SetValue(LinkedCheckboxesEditorContentView.ItemDataTemplateProperty, CreateLinkedCheckboxItemTemplate(fieldContentView));

                fieldContentView.Content = editor;
                return fieldContentView;
            });
        }
    }
}
