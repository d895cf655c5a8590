/*
 * Gets and disposes project contexts, both addressed by the same user and project pair.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;

namespace Business.Context.Project
{
    internal interface IProjectContextProvider
    {
        IProjectContext GetProjectContext(IUser user, IProject project);

        void DisposeProjectContext(IUser user, IProject project);
    }
}
