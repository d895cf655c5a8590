/*
 * Supplies the archive password as a constant string that is the same on every read.
 */
using Business.Contract.Service.Project;

namespace Business.Service.Project
{
    internal class ProjectArchivePasswordProvider : IProjectArchivePasswordProvider
    {
        public string ProjectArchivePassword
        {
            get { return "<project-archive-password>"; }
        }
    }
}
