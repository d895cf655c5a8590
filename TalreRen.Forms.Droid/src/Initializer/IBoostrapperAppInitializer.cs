/*
 * Contract for an app initializer with a Priority value and an Init entry point.
 */
namespace TalreRen.Forms.Droid.Initializer
{
    public interface IBoostrapperAppInitializer
    {
        int Priority { get; }

        void Init();
    }
}
