/*
 * Fades an element to FinalOpacity using the inherited Duration and easing, for use in an action
 * list.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

#nullable disable
namespace TalreRen.Toolkit.XF.Behaviors;

public class FadeToAnimationAction : BaseAnimationAction
{
    public double FinalOpacity
    {
        get { return (double)GetValue(FinalOpacityProperty); }
        set { SetValue(FinalOpacityProperty, value); }
    }

    /// <summary>
    /// Defaults to 1.0, which is fully opaque.
    /// </summary>
    public static readonly BindableProperty FinalOpacityProperty = BindableProperty.Create("FinalOpacity",
        typeof(double),
        typeof(FadeToAnimationAction),
        defaultValue: 1.0,
        defaultBindingMode: BindingMode.OneWay);
    
    public override async Task<bool> ExecuteAsync(object triggerSender, VisualElement attachedVisualElement)
    {
        VisualElement elementToAnimate;
        // TargetObject takes precedence over the trigger sender. If it is set but is not a
        // VisualElement, nothing is animated and false is returned.
        if (TargetObject != null)
        {
            elementToAnimate = TargetObject as VisualElement;
        }
        else
        {
            elementToAnimate = triggerSender as VisualElement;
        }

        if (elementToAnimate == null)
            return false;
        
        // Without Await this returns true while the fade is still running, so the next action in a
        // sequence starts at once.
        if (Await)
        {
            await elementToAnimate.FadeTo(FinalOpacity, (uint)Duration, GetEasingFunction());
        }
        else
        {
            elementToAnimate.FadeTo(FinalOpacity, (uint)Duration, GetEasingFunction());
        }
        

        
        return true;
    }
}
