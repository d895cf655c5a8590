/*
 * Builds the data template that shows a location field in the inline editor as a labelled,
 * read-only single-line text editor bound to the field's view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using System.Runtime.CompilerServices;
using Xamarin.Forms.PlatformConfiguration;
using TalreRen.Forms.View.FormViewer.Control.InlineEditor;
using Presentation.ViewModel;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.Converters;
using Xamarin.CommunityToolkit.Behaviors;
using TalreRen.Forms.Behaviors;
using TalreRen.Toolkit.XF.Controls.Field;
namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
        private DataTemplate CreateLocationFieldTemplate()
        {
            // The factory runs each time the template is instantiated, so every location field
            // gets its own view and editor rather than sharing one instance.
            return new DataTemplate(() =>
            {
                var fieldView = new BaseContentView<FormViewerInlineLocationFieldViewModel>();

                var fieldStyle = FindFieldContentViewStyle();
                // When no field style is found, the view keeps its default style instead of being
                // given a null style.
                if (fieldStyle != null)
                {
                    fieldView.Style = fieldStyle;
                }

                var editor = new SingleLineTextBasedFieldEditorContentView();
                editor.SetBinding(
                    BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty,
                    nameof(FormViewerInlineLocationFieldViewModel.Location));
                // The location is shown only as text: the editor is both marked read-only and
                // disabled, so the user cannot edit or focus it.
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                editor.SetValue(VisualElement.IsEnabledProperty, false);
                // The label comes from the base field view model.
                editor.SetBinding(
                    BaseTextBasedFieldEditorContentView.FieldLabelProperty,
                    nameof(BaseFormViewerInlineFieldViewModel.FieldLabel));

                fieldView.Content = editor;
                return fieldView;
            });
        }
    }
}
