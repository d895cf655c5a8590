/*
 * Gives option checks the selected issue status, with property change notifications.
 */
using System.ComponentModel;
using Business.Contract.Model.Issue.Status;

namespace Business.Contract.Service.Permission.Issue
{
    public interface IIssueOptionPermissionContext : INotifyPropertyChanged
    {
        IIssueStatus SelectedIssueStatus { get; }
    }
}
