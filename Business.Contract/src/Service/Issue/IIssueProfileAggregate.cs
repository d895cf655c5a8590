using System.Drawing;
using Business.Contract.Model.Issue;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    ///     Contains issue profile information.
    /// </summary>
    public interface IIssueProfileAggregate : IAggregate<IIssueProfile>
    {
        /// <summary>
        ///     Issue profile.
        /// </summary>
        IIssueProfile IssueProfile { get; }

        /// <summary>
        ///     Icon of issue template.
        /// </summary>
        string IssueTemplateIcon { get; }

        /// <summary>
        ///     Title of issue template.
        /// </summary>
        string IssueTemplateTitle { get; }

        /// <summary>
        ///     Using custom positioning of issue template.
        /// </summary>
        bool IssueTemplateUsingCustomPositioning { get; }

        /// <summary>
        ///     Color of the default draft status.
        /// </summary>
        Color IssueDraftStatusColor { get; }
    }
}
