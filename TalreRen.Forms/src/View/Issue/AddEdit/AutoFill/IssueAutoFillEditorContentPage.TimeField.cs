/*
 * Builds the visual tree for a time field in the auto-fill issue editor: an outer view holds a
 * wrapper, and the wrapper holds a read-only single-line text editor. The wrapper binds the
 * field's behavior and editability, turning Behavior into commands through two converters. The
 * editor takes its data context from its nearest wrapper ancestor and shows the value, label and
 * mandatory flag.
 */
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
    public partial class IssueAutoFillEditorContentPage :
        BaseContentPage<Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel>
    {
        private sealed partial class TimeFieldTemplate
        {
            internal object LoadDataTemplate()
            {
                SingleLineTextBasedFieldEditorContentView fieldEditor = new SingleLineTextBasedFieldEditorContentView();
                AutoFillFieldEditorWrapperContentView wrapper = new AutoFillFieldEditorWrapperContentView();
                BaseContentView<IssueAutoFillTimeFieldViewModel> view = new BaseContentView<IssueAutoFillTimeFieldViewModel>();
                // The outer view gets its own name scope, so names inside each built tree stay
                // separate from other field views.
                Xamarin.Forms.Internals.NameScope.SetNameScope(view, new Xamarin.Forms.Internals.NameScope());

                // Each converter is taken from its markup extension by calling ProvideValue with
                // no service provider.
                IValueConverter switchValueConverter =
                    ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorSwitchValueCommandConverter()).ProvideValue(null);
                IValueConverter checkEditabilityConverter =
                    ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null);

                // All three bindings read Behavior from the wrapper's context; the two converters
                // turn it into the switch-value and check-editability commands.
                wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, new Binding("Behavior"));
                wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty,
                    new Binding("Behavior", converter: switchValueConverter));
                wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                    new Binding("Behavior", converter: checkEditabilityConverter));
                wrapper.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));

                fieldEditor.SetBinding(BindableObject.BindingContextProperty,
                    new Binding("BindingContext",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                // Always read-only, so the time is shown as text and not typed in.
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);
                view.SetValue(ContentView.ContentProperty, wrapper);
                return view;
            }
        }
    }
}
