/*
 * Attached property that hands an auto-fill behavior to a field editor wrapper and drives the
 * wrapper's KeepOriginalValue from it. Each time the property changes, the handler either binds
 * KeepOriginalValue to a copiable behavior or forces it to true.
 */
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill;

public static class AutoFillBehaviorKeepOriginalValueBehavior
{
    public static readonly BindableProperty AutoFillBehaviorProperty =
        BindableProperty.CreateAttached("AutoFillBehavior", typeof(IIssueFieldAutoFillBehavior),
            typeof(AutoFillBehaviorKeepOriginalValueBehavior), null,
            BindingMode.OneWay, null,
            OnFieldAutoFillBehaviorPropertyChanged);

    public static IIssueFieldAutoFillBehavior GetAutoFillBehavior(BindableObject view) =>
        (IIssueFieldAutoFillBehavior) view.GetValue(AutoFillBehaviorProperty);

    public static void SetAutoFillBehavior(BindableObject view, IIssueFieldAutoFillBehavior value)
    {
        view.SetValue(AutoFillBehaviorProperty, value);
    }

    private static void OnFieldAutoFillBehaviorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Other views accept the attached value but are left unchanged.
        if (bindable is not AutoFillFieldEditorWrapperContentView fieldEditorWrapper) return;

        // Reads the current attached value rather than newValue, and binds with the behavior as
        // source so that later changes to its KeepOriginalValue reach the wrapper.
        if (GetAutoFillBehavior(bindable) is ICopiableIssueFieldAutoFillBehavior copiableIssueFieldAutoFillBehavior)
            fieldEditorWrapper.SetBinding(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty,
                new Binding(nameof(ICopiableIssueFieldAutoFillBehavior.KeepOriginalValue),
                    source: copiableIssueFieldAutoFillBehavior));
        else fieldEditorWrapper.KeepOriginalValue = true;
    }
}
