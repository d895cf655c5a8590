/*
 * Synchronizable record pairing an issue status with a note, attributed to a creating user and
 * team.
 */
using Business.Contract.Model.Common;
using EntitySynchronizer.Contract;

namespace Business.Contract.Model.Issue.Status
{
    public interface IIssueStatusHistory : IEntity, ISynchronizable, ICreatedByUserEntity, ICreatedByTeamEntity
    {
        IIssueStatus IssueStatus { get; }
        string Note { get; }
    }
}
