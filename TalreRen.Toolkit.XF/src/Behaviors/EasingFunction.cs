/*
 * Names eleven easing curves: Linear plus Bounce, Cubic, Sin and Spring variants.
 */
namespace TalreRen.Toolkit.XF.Behaviors
{
    public enum EasingFunction
    {
        BounceIn,
        BounceOut,
        CubicIn,
        CubicOut,
        CubicInOut,
        Linear,
        SinIn,
        SinOut,
        SinInOut,
        SpringIn,
        SpringOut
    }
}
