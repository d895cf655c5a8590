/*
 * Declares a single call that returns the application identifier as a string.
 */
namespace Business.Delegate
{
    public interface IBusinessApplicationInfoDelegate
    {
        string GetApplicationId();
    }
}
