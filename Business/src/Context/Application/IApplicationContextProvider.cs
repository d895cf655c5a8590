/*
 * Supplies the application context through its single method, GetApplicationContext.
 */
namespace Business.Context.Application
{
    internal interface IApplicationContextProvider
    {
        IApplicationContext GetApplicationContext();
    }
}
