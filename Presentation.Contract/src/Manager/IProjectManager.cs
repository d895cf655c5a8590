/*
 * Holds the current project, which can be set and raises change notifications.
 */
using Business.Contract.Model.Project;

namespace Presentation.Contract.Manager
{
    public interface IProjectManager : System.ComponentModel.INotifyPropertyChanged
    {
        IProject CurrentProject { get; set; }
    }
}
