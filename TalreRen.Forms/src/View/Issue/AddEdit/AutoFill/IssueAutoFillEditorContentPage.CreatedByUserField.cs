/*
 * Builds the data template for the auto-fill editor's created-by-user field: a read-only, disabled
 * single-line text editor placed inside an auto-fill wrapper. The wrapper's editability-check
 * command is bound to the item's Behavior through a converter.
 */
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
    public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
    {
        private static DataTemplate CreateCreatedByUserFieldTemplate()
        {
            // The factory runs once per templated item, so each item gets its own view, wrapper
            // and editor.
            return new DataTemplate(() =>
            {
                var view = new BaseContentView<IssueAutoFillCreatedByUserFieldViewModel>();
                var wrapper = new AutoFillFieldEditorWrapperContentView();

                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);

                // ProvideValue is called directly to get the converter, with a null service
                // provider.
                var converter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null);
                wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding("Behavior", converter: converter));
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);

                var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
                // The editor takes its BindingContext from the nearest
                // AutoFillFieldEditorWrapperContentView ancestor, so the Value, FieldLabel and
                // IsMandatory paths below resolve against that context.
                fieldEditor.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                // The editor is both marked read-only and disabled, so the field can only be shown
                // here, not edited.
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                fieldEditor.SetValue(VisualElement.IsEnabledProperty, false);

                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);
                view.SetValue(ContentView.ContentProperty, wrapper);
                return view;
            });
        }
    }
}
