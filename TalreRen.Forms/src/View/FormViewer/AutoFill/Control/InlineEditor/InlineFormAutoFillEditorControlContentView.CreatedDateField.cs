/*
 * Builds the display template for a created-date auto-fill field: a read-only text editor inside
 * an auto-fill wrapper, which sits in a content view typed on the created-date field view model.
 * The editor takes its data context from the nearest enclosing wrapper.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;
using AutoFillField = Presentation.ViewModel.FormViewer.AutoFill.Field;

using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AutoFillFieldEditorWrapper = TalreRen.Forms.Controls.Field.AutoFillFieldEditorWrapperContentView;

#endregion

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor.InlineFormAutoFillEditorControlViewModel>
    {
        private static DataTemplate CreateCreatedDateFieldTemplate()
        {
            // The factory runs each time the template is inflated, so every instance gets its own
            // editor, wrapper and view.
            return new DataTemplate(() =>
            {
                var editor = new SingleLineTextBasedFieldEditorContentView();
                // The FindAncestor lookup resolves only once the editor sits beneath a wrapper in
                // the visual tree; until then the Value, FieldLabel and IsMandatory paths have no
                // source.
                editor.SetBinding(
                    BindableObject.BindingContextProperty,
                    new Binding(
                        "BindingContext",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapper))));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                // Both read-only and disabled, so the date is shown but takes no input.
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                editor.SetValue(VisualElement.IsEnabledProperty, false);

                var wrapper = new AutoFillFieldEditorWrapper();
                wrapper.SetValue(AutoFillFieldEditorWrapper.KeepOriginalValueProperty, true);
                // The converter turns the field's Behavior into the command the wrapper uses to
                // check editability.
                wrapper.SetBinding(
                    AutoFillFieldEditorWrapper.CheckFieldEditabilityCommandProperty,
                    new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
                wrapper.SetValue(AutoFillFieldEditorWrapper.IsReadOnlyProperty, true);
                wrapper.SetValue(AutoFillFieldEditorWrapper.FieldContentViewProperty, editor);

                // The wrapper, set as this view's content, inherits whatever binding context the
                // view receives.
                var view = new BaseContentView<AutoFillField.FormAutoFillCreatedDateFieldViewModel>();
                view.SetValue(ContentView.ContentProperty, wrapper);
                return view;
            });
        }
    }
}
