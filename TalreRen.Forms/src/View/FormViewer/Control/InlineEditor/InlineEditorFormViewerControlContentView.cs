/*
 * Builds a Xamarin.Forms DataTemplate that shows a read-only integer field of an inline editor as
 * a disabled single-line text editor inside a view typed to that field's view model. The field
 * view takes a shared style looked up by key, first in this view's resources and then in the
 * application's.
 */
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using System.Reactive.Disposables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
        /// <summary>
        /// Key looked up by FindFieldContentViewStyle.
        /// </summary>
        private const string FieldContentViewStyleKey = "FieldContentView";

        private DataTemplate CreateReadOnlyIntegerFieldTemplate()
        {
            // The factory runs each time the template creates content, so each item gets its own
            // view and editor.
            return new DataTemplate(() =>
            {
                var fieldView = new BaseContentView<FormViewerInlineReadOnlyIntegerFieldViewModel>();

                var style = FindFieldContentViewStyle();
                // With no style found, the view keeps its default appearance.
                if (style != null)
                {
                    fieldView.Style = style;
                }

                var editor = new SingleLineTextBasedFieldEditorContentView();
                // The string paths resolve against the binding context that the editor inherits
                // from fieldView.
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(FormViewerInlineReadOnlyIntegerFieldViewModel.Value));
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                editor.SetValue(VisualElement.IsEnabledProperty, false);
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(BaseFormViewerInlineFieldViewModel.FieldLabel));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(BaseFormViewerInlineFieldViewModel.IsMandatory));

                fieldView.SetValue(ContentView.ContentProperty, editor);
                return fieldView;
            });
        }

        private Style FindFieldContentViewStyle()
        {
            // Local resources win over application ones. A found entry that is not a Style returns
            // null instead of falling through.
            if (Resources != null && Resources.TryGetValue(FieldContentViewStyleKey, out var localStyle))
            {
                return localStyle as Style;
            }

            var applicationResources = Application.Current?.Resources;
            if (applicationResources != null && applicationResources.TryGetValue(FieldContentViewStyleKey, out var applicationStyle))
            {
                return applicationStyle as Style;
            }

            return null;
        }
    }
}
