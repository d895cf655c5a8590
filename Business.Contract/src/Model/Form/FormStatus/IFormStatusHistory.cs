/*
 * Synchronizable history record that pairs an IFormStatus with a note string.
 */
using System;

namespace Business.Contract.Model.Form.FormStatus
{
    public interface IFormStatusHistory : IEntity, ISynchronizable, ICreatedByUserEntity, ICreatedByTeamEntity
    {
        IFormStatus FormStatus { get; }
        String Note { get; }
    }
}
