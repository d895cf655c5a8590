/*
 * Builds a data template that shows a decimal auto-fill field as read-only text. Each time the
 * template is realized, it nests a single-line text editor inside an auto-fill wrapper, inside a
 * view typed to the read-only decimal field view model. The editor's label, mandatory flag and
 * text are bound to that view model through the wrapper.
 */
using System.Reactive.Disposables;

using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;

using TalreRen.Toolkit.XF.Controls.Field;

using ReactiveUI;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
    public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
    {
        private static DataTemplate CreateReadOnlyDecimalFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var contentView = new BaseContentView<IssueAutoFillReadOnlyDecimalFieldViewModel>();
                var wrapper = new AutoFillFieldEditorWrapperContentView();
                var fieldEditor = new SingleLineTextBasedFieldEditorContentView();

                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
                // The wrapper's editability-check command comes from Behavior via a converter,
                // obtained from its markup-extension ProvideValue with a null service provider.
                wrapper.SetBinding(
                    AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                    new Binding(
                        "Behavior",
                        converter: ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null)));
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);

                // The editor takes the binding context of its nearest ancestor wrapper, so the
                // Value, FieldLabel and IsMandatory paths below resolve against it.
                fieldEditor.SetBinding(
                    BindableObject.BindingContextProperty,
                    new Binding(
                        "BindingContext",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                // Value is shown only through ReadOnlyText, and the editor is itself flagged
                // read-only.
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

                // The editor becomes the wrapper's field content, and the wrapper becomes the
                // outer view's content.
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);
                contentView.Content = wrapper;

                return contentView;
            });
        }
    }
}
