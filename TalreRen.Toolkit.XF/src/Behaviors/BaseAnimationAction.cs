/*
 * Holds the bindable settings that animation actions share, and maps the EasingFunction enum onto
 * Xamarin.Forms Easing instances. Subclasses implement ExecuteAsync and read these properties when
 * they run. Because the class is a BindableObject, each setting can be bound or styled like any
 * other bindable property.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    /// <summary>
    /// A behavior action that animates TargetObject, or the element that raised the trigger, over
    /// Duration milliseconds with the chosen easing; Await makes the action end with the animation.
    /// </summary>
    public abstract class BaseAnimationAction : BindableObject, IBehaviorAction
    {
        /// <summary>
        /// This is typed as object with a null default, so a subclass must cast it to whatever it
        /// animates and handle the null case.
        /// </summary>
        public static readonly BindableProperty TargetObjectProperty =
            BindableProperty.Create(nameof(TargetObject), typeof(object), typeof(BaseAnimationAction));

        /// <summary>
        /// This defaults to 250. Because it is an int, only whole milliseconds can be set, and
        /// nothing here rejects zero or negative values.
        /// </summary>
        public static readonly BindableProperty DurationProperty =
            BindableProperty.Create(nameof(Duration), typeof(int), typeof(BaseAnimationAction), 250);

        /// <summary>
        /// This defaults to Linear, which GetEasingFunction also returns for values it does not
        /// map.
        /// </summary>
        public static readonly BindableProperty EasingFunctionProperty =
            BindableProperty.Create(nameof(EasingFunction), typeof(EasingFunction), typeof(BaseAnimationAction), EasingFunction.Linear);

        /// <summary>
        /// This defaults to false.
        /// </summary>
        public static readonly BindableProperty AwaitProperty =
            BindableProperty.Create(nameof(Await), typeof(bool), typeof(BaseAnimationAction), false);

        public object TargetObject
        {
            get => GetValue(TargetObjectProperty);
            set => SetValue(TargetObjectProperty, value);
        }

        public int Duration
        {
            get => (int)GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }

        public EasingFunction EasingFunction
        {
            get => (EasingFunction)GetValue(EasingFunctionProperty);
            set => SetValue(EasingFunctionProperty, value);
        }

        public bool Await
        {
            get => (bool)GetValue(AwaitProperty);
            set => SetValue(AwaitProperty, value);
        }

        /// <summary>
        /// It receives both the element that raised the trigger and the element the behavior is
        /// attached to. Each subclass defines what its bool result means.
        /// </summary>
        public abstract Task<bool> ExecuteAsync(object triggerSender, VisualElement attachedVisualElement);

        protected Easing GetEasingFunction()
        {
            switch (EasingFunction)
            {
                case EasingFunction.BounceIn: return Easing.BounceIn;
                case EasingFunction.BounceOut: return Easing.BounceOut;
                case EasingFunction.CubicIn: return Easing.CubicIn;
                case EasingFunction.CubicOut: return Easing.CubicOut;
                case EasingFunction.CubicInOut: return Easing.CubicInOut;
                case EasingFunction.SinIn: return Easing.SinIn;
                case EasingFunction.SinOut: return Easing.SinOut;
                case EasingFunction.SinInOut: return Easing.SinInOut;
                case EasingFunction.SpringIn: return Easing.SpringIn;
                case EasingFunction.SpringOut: return Easing.SpringOut;
                // Linear, and any enum value that has no case here, both fall back to
                // Easing.Linear.
                default: return Easing.Linear;
            }
        }
    }
}
