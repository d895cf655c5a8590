// Stands in for Rg.Plugins.Popup's popup animations; pages show and hide at once here, so an
// animation only records how it was set up.
using Rg.Plugins.Popup.Enums;

namespace Rg.Plugins.Popup.Animations
{
    public interface IPopupAnimation
    {
    }

    /// <summary>
    /// Slides the popup in from PositionIn and out towards PositionOut.
    /// </summary>
    public class MoveAnimation : IPopupAnimation
    {
        public MoveAnimation(MoveAnimationOptions positionIn, MoveAnimationOptions positionOut)
        {
            PositionIn = positionIn;
            PositionOut = positionOut;
        }

        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}
