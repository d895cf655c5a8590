/*
 * Drill-down entity at PointD coordinates that links to an IDrawing, with creation and receipt
 * timestamps.
 */
using System;
using Common.Drawing;

namespace Business.Contract.Model.DrillDown
{
    public interface IDrillDown : IEntity, ICreatedByUserEntity, ICreatedByTeamEntity
    {
        PointD Coordinates { get; }
        global::Business.Contract.Model.Drawing.IDrawing LinkedDrawing { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
