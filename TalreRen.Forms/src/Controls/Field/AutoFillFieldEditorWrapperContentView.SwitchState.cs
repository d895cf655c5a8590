/*
 * Adds two bindable boolean flags to the wrapper view and routes XAML child content into
 * FieldContentView; nothing here reacts when either flag changes.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Controls.Field;

[ContentProperty(nameof(FieldContentView))]
public partial class AutoFillFieldEditorWrapperContentView
{
    /// <summary>
    /// With no default given, each flag starts false, and the null callback means setting it only
    /// stores the value.
    /// </summary>
    public static readonly BindableProperty KeepOriginalValueProperty = BindableProperty.Create(nameof(KeepOriginalValue),
         typeof(bool), typeof(AutoFillFieldEditorWrapperContentView),
         propertyChanged: null);
    public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create(nameof(IsReadOnly),
      typeof(bool), typeof(AutoFillFieldEditorWrapperContentView),
      propertyChanged: null);

    public bool KeepOriginalValue
    {
        get => (bool)GetValue(KeepOriginalValueProperty);
        set => SetValue(KeepOriginalValueProperty, value);
    }

    public bool IsReadOnly
    {
        get => (bool)GetValue(IsReadOnlyProperty);
        set => SetValue(IsReadOnlyProperty, value);
    }
}
