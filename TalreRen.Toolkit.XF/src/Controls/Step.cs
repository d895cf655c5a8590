/*
 * Describes one step as bindable state: a status, a content view, a marker view, an indeterminate
 * flag and a progress value. Each public property only reads or writes its matching
 * BindableProperty, so XAML bindings, styles and code all go through the same store.
 * IsIndeterminate starts false and ProgressValue starts at 0.0.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls;

/// <summary>
/// Markup written directly inside a Step element in XAML is assigned to Content.
/// </summary>
[ContentProperty(nameof(Content))]
public class Step : Element
{
    public static readonly BindableProperty StepStatusProperty =
        BindableProperty.Create(nameof(StepStatus), typeof(StepStatus), typeof(Step));

    public static readonly BindableProperty ContentProperty =
        BindableProperty.Create(nameof(Content), typeof(View), typeof(Step));

    public static readonly BindableProperty MarkerProperty =
        BindableProperty.Create(nameof(Marker), typeof(View), typeof(Step));

    public static readonly BindableProperty IsIndeterminateProperty =
        BindableProperty.Create(nameof(IsIndeterminate), typeof(bool), typeof(Step), false);

    /// <summary>
    /// No validation or coercion is attached, so any double is stored as given, and keeping it in
    /// range is up to whoever reads it.
    /// </summary>
    public static readonly BindableProperty ProgressValueProperty =
        BindableProperty.Create(nameof(ProgressValue), typeof(double), typeof(Step), 0.0);

    public StepStatus StepStatus
    {
        get => (StepStatus)GetValue(StepStatusProperty);
        set => SetValue(StepStatusProperty, value);
    }

    public View Content
    {
        get => (View)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    public View Marker
    {
        get => (View)GetValue(MarkerProperty);
        set => SetValue(MarkerProperty, value);
    }

    public bool IsIndeterminate
    {
        get => (bool)GetValue(IsIndeterminateProperty);
        set => SetValue(IsIndeterminateProperty, value);
    }

    public double ProgressValue
    {
        get => (double)GetValue(ProgressValueProperty);
        set => SetValue(ProgressValueProperty, value);
    }
}
