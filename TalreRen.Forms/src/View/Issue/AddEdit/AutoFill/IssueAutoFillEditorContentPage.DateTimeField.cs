/*
 * Builds a Xamarin.Forms template that shows one date-time auto-fill field as read-only text
 * inside a wrapper view. The wrapper binds to the item's Behavior (turned by converters into
 * switch and editability commands) and to IsEditable. The inner editor shows Value, FieldLabel and
 * IsMandatory, and the result is wrapped in a view typed to the date-time field view model.
 */
using Autofac;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using ReactiveUI;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rectangle = System.Drawing.Rectangle;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill;

public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
{
    private static DataTemplate CreateDateTimeFieldTemplate()
    {
        // The factory runs once per rendered item, so each item gets its own wrapper, editor and
        // converter instances.
        return new DataTemplate(() =>
        {
            var wrapper = new AutoFillFieldEditorWrapperContentView();
            wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, "Behavior");
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty,
                new Binding("Behavior", converter: new AutoFillBehaviorSwitchValueCommandConverter()));
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
            wrapper.SetBinding(VisualElement.IsEnabledProperty, "IsEditable");

            var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
            // A FindAncestor relative binding gives the editor the wrapper's BindingContext once
            // it sits inside the wrapper, so its bindings resolve against the same item.
            fieldEditor.SetBinding(BindableObject.BindingContextProperty,
                new Binding("BindingContext",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, "Value");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
            // Set once rather than bound, so this editor only displays the value and never accepts
            // typed input.
            fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

            return new BaseContentView<IssueAutoFillDateTimeFieldViewModel>
            {
                Content = wrapper
            };
        });
    }
}
