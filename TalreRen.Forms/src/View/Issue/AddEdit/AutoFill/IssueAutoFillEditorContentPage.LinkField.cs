/*
 * Builds the data template for a link field on the auto-fill editor page. Each time the template
 * is applied it creates a new view tree: a typed outer view holds a wrapper, and the wrapper holds
 * a read-only single-line text editor. The wrapper and the editor bind to properties of the item
 * the template is applied to.
 */
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
    [YConstructor]
    public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
    {
        private static DataTemplate CreateLinkFieldDataTemplate()
        {
            return new DataTemplate(() =>
            {
                // The converter comes from a markup extension whose ProvideValue is called with a
                // null service provider, and a new one is made for each template instance.
                var checkEditabilityConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null);

                var wrapper = new AutoFillFieldEditorWrapperContentView();
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
                wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding("Behavior", converter: checkEditabilityConverter));
                wrapper.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));

                var linkFieldEditor = new SingleLineTextBasedFieldEditorContentView();
                linkFieldEditor.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                linkFieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
                linkFieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                linkFieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                // The editor is always read-only. Its displayed text comes only from the bound
                // Value.
                linkFieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, linkFieldEditor);

                // The outer typed view is what the template returns, so its binding context is the
                // template's item, which flows down to the wrapper.
                var linkFieldView = new BaseContentView<IssueAutoFillLinkFieldViewModel>();
                linkFieldView.SetValue(ContentView.ContentProperty, wrapper);
                return linkFieldView;
            });
        }
    }
}
