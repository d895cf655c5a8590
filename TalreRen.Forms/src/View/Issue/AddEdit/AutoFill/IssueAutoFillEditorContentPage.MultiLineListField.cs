/*
 * Builds in code the view for one multi-line list field of the auto-fill editor: a wrapper bound
 * to the field's Behavior and IsEditable, holding a read-only multi-line text editor that shows
 * the field's Value, label and mandatory flag. Each call returns a fresh view tree, and its
 * source-less bindings resolve against whatever BindingContext the returned view receives.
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
        #region Implementation

        /// <summary>
        /// Loads the data template.
        /// </summary>
        /// <returns>The data template.</returns>
        private object LoadDataTemplate()
        {
            var wrapper = new AutoFillFieldEditorWrapperContentView();

            // The same Behavior property feeds three bindings: directly here, and through
            // converters into the switch-value and editability-check commands below.
            wrapper.SetBinding(
                AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty,
                new Binding(nameof(IssueAutoFillListFieldViewModel.Behavior)));

            wrapper.SetBinding(
                AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty,
                new Binding(
                    nameof(IssueAutoFillListFieldViewModel.Behavior),
                    converter: ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorSwitchValueCommandConverter()).ProvideValue(null)));

            wrapper.SetBinding(
                AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                new Binding(
                    nameof(IssueAutoFillListFieldViewModel.Behavior),
                    converter: ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null)));

            wrapper.SetBinding(
                VisualElement.IsEnabledProperty,
                new Binding(nameof(IssueAutoFillListFieldViewModel.IsEditable)));

            var fieldEditor = new MultiLineTextBasedFieldEditorContentView();

            // The editor takes the wrapper's BindingContext by searching up for an
            // AutoFillFieldEditorWrapperContentView ancestor, which it has only after being placed
            // in the wrapper below.
            fieldEditor.SetBinding(
                BindableObject.BindingContextProperty,
                new Binding(
                    nameof(BindableObject.BindingContext),
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));

            fieldEditor.SetBinding(
                BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty,
                new Binding(nameof(IssueAutoFillListFieldViewModel.Value)));

            fieldEditor.SetBinding(
                BaseTextBasedFieldEditorContentView.FieldLabelProperty,
                new Binding(nameof(IssueAutoFillListFieldViewModel.FieldLabel)));

            fieldEditor.SetBinding(
                BaseTextBasedFieldEditorContentView.IsMandatoryProperty,
                new Binding(nameof(IssueAutoFillListFieldViewModel.IsMandatory)));

            // Fixed to read-only, so Value is only shown through ReadOnlyText and is not edited
            // here.
            fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

            // The wrapper, as this view's content, inherits its BindingContext from here, and the
            // editor then takes it from the wrapper.
            var itemView = new BaseContentView<IssueAutoFillListFieldViewModel>();
            itemView.SetValue(ContentView.ContentProperty, wrapper);

            return itemView;
        }

        #endregion
    }
}
