/*
 * Builds the item template for a multi-line list field in the inline editor. Each item gets a
 * multi-line text editor whose bindings read value, label, hint, mandatory flag, editability and a
 * change command from the item's binding context. The editor is shown read-only, so a tap runs the
 * command instead of accepting typing. It is wrapped in a content view styled by a lookup that
 * checks this view's resources before the application's.
 */
using System.Reactive.Disposables;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
        private DataTemplate CreateMultiLineListFieldTemplate()
        {
            // The factory runs for each created item, so every item gets its own editor and
            // wrapper.
            return new DataTemplate(() =>
            {
                var editor = new MultiLineTextBasedFieldEditorContentView();
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(FormViewerInlineListFieldViewModel.Value));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.AssistiveTextProperty, nameof(FormViewerInlineListFieldViewModel.RequiredParentFieldLabel));
                // Fixed rather than bound, so text only arrives through the bound value and
                // changes only through the tap command.
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                editor.SetBinding(VisualElement.IsEnabledProperty, nameof(FormViewerInlineListFieldViewModel.IsEditable));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(FormViewerInlineListFieldViewModel.FieldLabel));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(FormViewerInlineListFieldViewModel.IsMandatory));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.OnTapCommandProperty, nameof(FormViewerInlineListFieldViewModel.ChangeValueCommand));

                // The style lookup runs inside the factory, each time a view is created rather
                // than once when the template is built.
                var view = new BaseContentView<FormViewerInlineListFieldViewModel>
                {
                    Style = FindStyle("FieldContentView"),
                    Content = editor
                };
                return view;
            });
        }

        private Style FindStyle(string key)
        {
            // Local resources win over application ones for the same key. A local entry that is
            // not a Style returns null instead of falling through.
            if (Resources != null && Resources.TryGetValue(key, out var local))
            {
                return local as Style;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var global))
            {
                return global as Style;
            }

            // Neither dictionary has the key, so the wrapper gets no explicit style.
            return null;
        }
    }
}
