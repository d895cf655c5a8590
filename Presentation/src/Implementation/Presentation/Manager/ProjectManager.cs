/*
 * Holds the presentation layer's current project and copies every assignment into the business
 * context manager. The setter raises the changing and changed notices itself, around both writes,
 * so observers of CurrentProject run after the business context already holds the new project. It
 * has no equality check, so assigning the same project again still writes it through and notifies.
 */
using Business.Contract.Manager;
using Business.Contract.Model.Project;
using Common.Extension;
using Presentation.Contract.Manager;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.Manager
{
    public class ProjectManager : ReactiveObject, IProjectManager
    {
        private readonly IBusinessContextManager _businessContextManager;

        private IProject _currentProject;

        public ProjectManager(IBusinessContextManager businessContextManager)
        {
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            _businessContextManager = businessContextManager;
        }

        public IProject CurrentProject
        {
            get => _currentProject;
            set
            {
                this.RaisePropertyChanging(nameof(CurrentProject));
                _currentProject = value;
                _businessContextManager.CurrentProject = value;
                this.RaisePropertyChanged(nameof(CurrentProject));
            }
        }
    }
}
