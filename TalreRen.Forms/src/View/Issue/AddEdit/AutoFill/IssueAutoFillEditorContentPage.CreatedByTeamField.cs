/*
 * Builds the item template for the auto-fill editor page's created-by-team field: a read-only
 * single-line text editor inside an auto-fill wrapper. The wrapper gets its editability command by
 * converting the item's Behavior. The inner editor takes on the wrapper's binding context to show
 * Value, FieldLabel and IsMandatory.
 */
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
    public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
    {
        /// <summary>
        /// The getter runs on each access, so every read returns a new DataTemplate that calls the
        /// factory below whenever it creates content.
        /// </summary>
        private static DataTemplate CreatedByTeamFieldTemplate => new DataTemplate(LoadCreatedByTeamFieldTemplate);

        private static object LoadCreatedByTeamFieldTemplate()
        {
            var fieldWrapper = new AutoFillFieldEditorWrapperContentView
            {
                KeepOriginalValue = true
            };
            fieldWrapper.SetBinding(
                AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                new Binding("Behavior",
                    converter: ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null)));
            fieldWrapper.IsReadOnly = true;

            var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
            // FindAncestor resolves to the enclosing wrapper, so the Value, FieldLabel and
            // IsMandatory bindings below read the wrapper's context.
            fieldEditor.SetBinding(
                BindableObject.BindingContextProperty,
                new Binding("BindingContext",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
            // Both read-only and disabled, so the text is shown without accepting input.
            fieldEditor.IsReadOnly = true;
            fieldEditor.IsEnabled = false;

            fieldWrapper.FieldContentView = fieldEditor;

            return new BaseContentView<IssueAutoFillCreatedByTeamFieldViewModel>
            {
                Content = fieldWrapper
            };
        }
    }
}
