/*
 * Adds one bindable Extra slot of type object to Step, for attaching any data to a step.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls;

public class StepWithExtra : Step
{
    public static readonly BindableProperty ExtraProperty =
        BindableProperty.Create(nameof(Extra), typeof(object), typeof(StepWithExtra));

    public object Extra
    {
        get => GetValue(ExtraProperty);
        set => SetValue(ExtraProperty, value);
    }
}
