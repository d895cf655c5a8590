using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Controls.Field;

[ContentProperty(nameof(FieldContentView))]
public partial class AutoFillFieldEditorWrapperContentView
{
    /// <summary>
    /// Hosts the wrapped editor; the class's ContentProperty attribute makes child XAML content
    /// land here, shown in the right-hand column.
    /// </summary>
    public static readonly BindableProperty FieldContentViewProperty = BindableProperty.Create(nameof(FieldContentView),
         typeof(View), typeof(AutoFillFieldEditorWrapperContentView),
         propertyChanged: null);
    /// <summary>
    /// The switch shows the inverse of this value: toggled on means the original value is not kept.
    /// The same inverted value is passed to SwitchValueCommand.
    /// </summary>
    public static readonly BindableProperty KeepOriginalValueProperty = BindableProperty.Create(nameof(KeepOriginalValue),
         typeof(bool), typeof(AutoFillFieldEditorWrapperContentView),
         propertyChanged: null);
    /// <summary>
    /// When true, the switch is disabled even if SwitchValueCommand is set.
    /// </summary>
    public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create(nameof(IsReadOnly),
      typeof(bool), typeof(AutoFillFieldEditorWrapperContentView),
      propertyChanged: null);
    /// <summary>
    /// While this is null, the switch stays disabled.
    /// </summary>
    public static readonly BindableProperty SwitchValueCommandProperty = BindableProperty.Create(nameof(SwitchValueCommand),
      typeof(ICommand), typeof(AutoFillFieldEditorWrapperContentView),
      propertyChanged: null);
    /// <summary>
    /// Bound to a tap on the whole grid, so it runs for taps anywhere on the row.
    /// </summary>
    public static readonly BindableProperty CheckFieldEditabilityCommandProperty = BindableProperty.Create(nameof(CheckFieldEditabilityCommand),
      typeof(ICommand), typeof(AutoFillFieldEditorWrapperContentView),
      propertyChanged: null);

    public AutoFillFieldEditorWrapperContentView()
    {
        InitializeComponent();
    }

    public View FieldContentView
    {
        get => (View)GetValue(FieldContentViewProperty);
        set => SetValue(FieldContentViewProperty, value);
    }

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

    public ICommand SwitchValueCommand
    {
        get => (ICommand)GetValue(SwitchValueCommandProperty);
        set => SetValue(SwitchValueCommandProperty, value);
    }

    public ICommand CheckFieldEditabilityCommand
    {
        get => (ICommand)GetValue(CheckFieldEditabilityCommandProperty);
        set => SetValue(CheckFieldEditabilityCommandProperty, value);
    }
}
