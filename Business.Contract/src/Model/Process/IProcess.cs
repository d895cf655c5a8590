/*
 * Synchronizable process entity tied to a profile and a template, with an optional number,
 * coordinates and an external reference, attributed to its creating user and team.
 */
using Business.Contract.Model.Category;
using Business.Contract.Model.Location;
using Common.Drawing;

namespace Business.Contract.Model.Process
{
    public interface IProcess : IEntity, ISynchronizable, ICreatedByUserEntity, ICreatedByTeamEntity
    {
        int? Number { get; }
        IProcessProfile ProcessProfile { get; }
        IProcessTemplate ProcessTemplate { get; }
        PointD Coordinates { get; }
        string ExternalReference { get; }
    }
}
