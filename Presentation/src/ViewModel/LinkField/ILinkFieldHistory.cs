/*
 * A link field's past value as text plus metadata; the generic form also exposes the historical
 * entity, and its out variance lets a history of a derived entity fit a base-typed reference.
 */
using Business.Contract.Model;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;

namespace Presentation.ViewModel.LinkField
{
    public interface ILinkFieldHistory
    {
        string Value { get; }

        LinkFieldHistoryMetaData Meta { get; }
    }

    public interface ILinkFieldHistory<out THistory> : ILinkFieldHistory
        where THistory : IEntity
    {
        THistory History { get; }
    }
}
