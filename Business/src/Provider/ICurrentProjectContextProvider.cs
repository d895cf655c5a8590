/*
 * Returns the project context that is current when called.
 */
using Business.Context.Project;

namespace Business.Provider
{
    internal interface ICurrentProjectContextProvider
    {
        IProjectContext GetCurrentProjectContext();
    }
}
