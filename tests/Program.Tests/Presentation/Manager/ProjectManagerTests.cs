using Business.Contract.Manager;
using Business.Contract.Model.Project;
using Presentation.Implementation.Presentation.Manager;
using Program.Tests.Presentation.ViewModel;
using Xunit;

namespace Program.Tests.Presentation.Manager
{
    public class ProjectManagerTests
    {
        [Fact]
        public void SettingTheProjectHandsItToTheBusinessContext()
        {
            var context = Stub<IBusinessContextManager>.Create();
            var project = Stub<IProject>.Create().Object;
            var manager = new ProjectManager(context.Object);
            string changed = null;
            manager.PropertyChanged += (s, e) => changed = e.PropertyName;

            manager.CurrentProject = project;

            Assert.Same(project, context.Call("set_CurrentProject")[0]);
            Assert.Equal(nameof(ProjectManager.CurrentProject), changed);
        }
    }
}
