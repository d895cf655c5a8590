using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Common;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// One stored value of an issue field, recorded together with the user and team that created
    /// it.
    /// </summary>
    public interface IIssueFieldHistory : IEntity, ISynchronizable, ICreatedByUserEntity, ICreatedByTeamEntity, IFieldHistory
    {
        /// <summary>
        /// Gets the actual <see cref="IIssueFieldTemplate"/> which has been used to insert the field history.
        /// </summary>
        IIssueFieldTemplate IssueFieldTemplate { get; }

        /// <summary>
        /// Gets additional information based on the underlying field of the template <see cref="IssueFieldTemplateContentType"/>.
        /// </summary>
        IIssueFieldHistoryMetaData MetaData { get; }
    }
}
