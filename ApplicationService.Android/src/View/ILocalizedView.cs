/*
 * Declares a hook through which views apply their localized text.
 */
namespace ApplicationService.Android.View
{
    public interface ILocalizedView
    {
        void SetLocalizedText();
    }
}
