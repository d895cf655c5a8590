/*
 * Exposes a business-layer project to the synchronization library by reading its Id and Code from
 * the wrapped instance on each access.
 */
using Business.Contract.Model.Project;

namespace Business.Implementation.Synchronization
{
    internal class BusinessProjectAdapter : TalreRen.RDrive.Synchronization.Contract.IProject
    {
        private readonly IProject _project;

        public BusinessProjectAdapter(IProject project)
        {
            _project = project;
        }

        public string Id => _project.Id;

        public string Code => _project.Code;
    }
}
