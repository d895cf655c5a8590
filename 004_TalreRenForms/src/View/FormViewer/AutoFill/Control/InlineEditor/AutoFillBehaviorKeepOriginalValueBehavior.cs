using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor;

/// <summary>
/// Attached property that ties a field editor wrapper's KeepOriginalValue to the field's auto-fill
/// behavior.
/// </summary>
public static class AutoFillBehaviorKeepOriginalValueBehavior
{
    public static readonly BindableProperty AutoFillBehaviorProperty =
        BindableProperty.CreateAttached("AutoFillBehavior", typeof(IFormFieldAutoFillBehavior),
            typeof(AutoFillBehaviorKeepOriginalValueBehavior), null,
            BindingMode.OneWay, null,
            OnFieldAutoFillBehaviorPropertyChanged);

    public static IFormFieldAutoFillBehavior GetAutoFillBehavior(BindableObject view) =>
        (IFormFieldAutoFillBehavior) view.GetValue(AutoFillBehaviorProperty);

    public static void SetAutoFillBehavior(BindableObject view, IFormFieldAutoFillBehavior value)
    {
        view.SetValue(AutoFillBehaviorProperty, value);
    }

    /// <summary>
    /// Ignored unless attached to an AutoFillFieldEditorWrapperContentView; reads the current value
    /// rather than newValue.
    /// </summary>
    private static void OnFieldAutoFillBehaviorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not AutoFillFieldEditorWrapperContentView fieldEditorWrapper) return;

        // Copiable behaviors drive KeepOriginalValue through a live binding to the behavior
        // object.
        if (GetAutoFillBehavior(bindable) is ICopiableFormFieldAutoFillBehavior copiableFormFieldAutoFillBehavior)
            fieldEditorWrapper.SetBinding(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty,
                new Binding(nameof(ICopiableFormFieldAutoFillBehavior.KeepOriginalValue),
                    source: copiableFormFieldAutoFillBehavior));
        else fieldEditorWrapper.KeepOriginalValue = true;
    }
}
