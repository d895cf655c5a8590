/*
 * Synchronizable issue entity at PointD coordinates, with a nullable number and its template and
 * profile.
 */
using Common.Drawing;

namespace Business.Contract.Model.Issue
{
    public interface IIssue : IEntity, ISynchronizable, ICreatedByUserEntity, ICreatedByTeamEntity
        #region Setup
    {
        PointD Coordinates { get; }
        int? Number { get; }
        IIssueTemplate IssueTemplate { get; }
        IIssueProfile IssueProfile { get; }
        #endregion
    }
}
