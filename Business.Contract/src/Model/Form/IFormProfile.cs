/*
 * Form profile entity carrying a form template code, a title and timestamps.
 */
using System;

namespace Business.Contract.Model.Form
{
    public interface IFormProfile : IEntity, ICreatedByUserEntity, ICreatedByTeamEntity
    {
        String FormTemplateCode { get; }
        String Title { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
